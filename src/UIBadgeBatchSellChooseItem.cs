/*
 * Renders one row of the sell detail grid. It shows the goods' icon, name, attribute text and
 * sellable count. Setting data copies the committed selected flag into tempSelected and redraws
 * the row. A click toggles only tempSelected and its check mark, so the panel's OK decides whether
 * the change is kept.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;

public class UIBadgeBatchSellChooseItem : MonoBehaviour, IDataRenderer
{

    private GUIGoodsItem goodsItem;
    private Text nameLabel;
    private Text attrDescLabel;
    private Text hasCountLabel;
    private GameObject checkedIcon;

    private BadgeBatchSellChooseData _data;
    private int _index;

    

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        // The GUIGoodsItem is added at runtime to the game object of the child image named Icon.
        goodsItem = ((Transform)proxy.Get<Image>("Icon").transform).gameObject.AddComponent<GUIGoodsItem>();
        nameLabel = proxy.Get<Text>("Name");
        attrDescLabel = proxy.Get<Text>("desc");
        hasCountLabel = proxy.Get<Text>("HasCount");
        checkedIcon = proxy.GetGameObject("checked");
        // The row's own Button acts as the toggle.
        Button okButton = base.GetComponent<Button>();
        okButton.AddListener(OnCheckedHandler);
    }

    private void OnCheckedHandler()
    {
        //来回切换
        _data.tempSelected = !_data.tempSelected;
        GameUtility.SetActiveSelf(checkedIcon.gameObject, _data.tempSelected);
    }

    private void UpdateUI()
    {
        // Resetting tempSelected on every data assignment throws away toggles that were never
        // confirmed, such as after a Cancel.
        _data.tempSelected = _data.selected;
        GameUtility.SetActiveSelf(checkedIcon.gameObject, _data.selected);

        goodsItem.SetIcon(_data.goodsData.icon);
        nameLabel.text = _data.goodsData.name;
        attrDescLabel.text = _data.goodsData.attrDesc;

        hasCountLabel.text = "可出售：" + _data.cnt;
    }

    public object data
    {
        get { return _data; }
        set
        {
            // A value that is not BadgeBatchSellChooseData becomes null here, and UpdateUI then
            // dereferences it.
            _data = value as BadgeBatchSellChooseData;
            UpdateUI();
        }
    }

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value)
    { 
        
    }
}
