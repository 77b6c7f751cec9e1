/*
 * Renders one badge goods entry with its icon, name, attribute text and owned count, and dims the
 * row when none are owned. While enabled, it listens for PACK_LIST_UPDATE, so the count and
 * dimming follow inventory changes.
 */
using Engine;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIBadgeListItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem goodsItem;
    private Text nameLabel;
    private Text attrDescLabel;
    private Text hasCountLabel;
    private Image bgImage;

    private GoodsData _data;
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as GoodsData;
            // Every assignment redraws the whole row, including the owned count.
            UpdateUI();
        }
    }

    private int _index;
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    void Awake()
    {
        bgImage = GetComponent<Image>();
        var comp = GetComponent<PropsProxy>();
        goodsItem = comp.Get<Image>("Icon").gameObject.AddComponent<GUIGoodsItem>();
        nameLabel = comp.Get<Text>("Name");
        attrDescLabel = comp.Get<Text>("desc");
        hasCountLabel = comp.Get<Text>("HasCount");
    }

    private void UpdateUI()
    {
        goodsItem.SetIcon(_data.icon); 
        nameLabel.text = _data.name;
        attrDescLabel.text = _data.attrDesc;
        OnPackListUpdate();
    }

    void OnPackListUpdate()
    {
        var cnt = Singleton<PackDataMgr>.Instance.GetBadgeCountByTypeID(_data.id);
        hasCountLabel.text = string.Format("拥有：{0}", cnt);
        if(cnt > 0){
            // A duration of 0 applies the alpha at once. An alpha of 1 is fully opaque, and 0.35
            // marks badges that are not owned.
            bgImage.CrossFadeAlpha(1, 0, true);
        }else{
            bgImage.CrossFadeAlpha(0.35f, 0, true);
        }
    }

    void OnDisable()
    {
        // Removing the listener here, paired with adding it in OnEnable, keeps hidden rows from
        // receiving inventory updates.
        GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", OnPackListUpdate);
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", OnPackListUpdate);
    }

    public void SetSelected(bool value)
    {

    }
}
