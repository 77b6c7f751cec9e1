/*
 * List cell for one pay product: setting data fills icon, price with a 元 suffix and gold reward
 * text, and clicking the BG child pays for that product.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPayBuyItem : MonoBehaviour, IDataRenderer {
    private GUIChangeSpriteImage itemImage;
    private Text price;
    private Text rwardGoldText;
    private Button payBtn;
    private ConfigPayData _data;
    private int _index;

	private void Awake () {
        PropsProxy pp = GetComponent<PropsProxy>();
        itemImage = pp.Get<GUIChangeSpriteImage>("Icon");
        price = pp.Get<Text>("price");
        rwardGoldText = pp.Get<Text>("zuanText");
        // The click target is the child named BG, found by path rather than through PropsProxy.
        payBtn = transform.FindChild("BG").GetComponent<Button>();
        payBtn.onClick.AddListener(OnPayHandler);
    }

    private void OnPayHandler() {
        if (_data != null){
            Singleton<PayDataMgr>.Instance.Pay(this._data);
        }
    }

    private void UpdateUI() {
        itemImage.SetSprite(_data.icon);
        price.text = _data.rmb + "元";
        rwardGoldText.text = _data.gold.ToString();
        
    }

    #region IDataRenderer 成员

    public object data {
        get {
            return _data;
        }
        set {
            // Every assignment refreshes icon and texts at once.
            _data = value as ConfigPayData;
            UpdateUI();            
        }
    }

    public int index {
        get {
            return _index;
        }
        set {
            _index = value;
        }
    }

    /// <summary>
    /// Selection has no visible effect on this cell.
    /// </summary>
    public void SetSelected(bool value) {
       
    }
    #endregion
}
