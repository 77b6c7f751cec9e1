/*
 * Grid row renderer for one reward entry of the DRAGONDAYS_ITEM party. Setting data looks up the
 * entry's config and redraws progress, a lock or unlock sprite, the icon alpha and the first coin
 * reward. The claim button appears, and sends a claim request, only when the entry is FINISHED.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

public class UIDragondayItemListItem : MonoBehaviour, IDataRenderer
{
    private Image BG;
    private Text StateText;
    private GUIChangeSpriteImage JianImg;
    private GUIGoodsItem UIGoodsItem;
    private Button Btn;
    private Image FinishImg;


    private p_party_item _data;
    private f_party_item config;
    private int _index;
    private bool _selected;


    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        BG = pp.Get<Image>("BG");
        StateText = pp.Get<Text>("StateText");
        JianImg = pp.Get<GUIChangeSpriteImage>("JianImg");
        Btn = pp.Get<Button>("Btn");
        Btn.AddListener(OnBtnClick);
        // The goods display component is added at runtime to the UIGoodsItem child.
        UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.ShowTip(true);
        FinishImg = pp.Get<Image>("FinishImg");
    }

    void OnBtnClick()
    {
        // The click also checks the state, so a click in any state other than FINISHED does
        // nothing.
        if (_data != null && _data.state == (int)MissionState.FINISHED)
        {
            BaseController<PartyController>.Instance.RequestPartyRecy(PartyDataMgr.DRAGONDAYS_ITEM, _data.id);
        }
    }
       

    void UpdateUI()
    {
        if (_data != null)
        {
            // The background highlight and the button show only while FINISHED; the finish mark
            // shows only after COMMIT.
            BG.enabled = _data.state == (int)MissionState.FINISHED;
            GameUtility.SetActiveSelf(Btn.gameObject, _data.state == (int)MissionState.FINISHED);
            GameUtility.SetActiveSelf(FinishImg.gameObject, _data.state == (int)MissionState.COMMIT);

            if (_data.state == (int)MissionState.COMMIT)
            {
                // A committed entry shows full progress, e.g. 10/10, whatever the stored counter
                // holds; other states show the counter, e.g. 4/10.
                StateText.text = string.Format("{0}/{1}", config.conds[0].cnt, config.conds[0].cnt);
            }
            else
            {
                StateText.text = string.Format("{0}/{1}", _data.conds[0], config.conds[0].cnt);
            }
            

            // FINISHED and COMMIT get the lock sprite and an opaque icon; every other state gets
            // unlock and alpha 0.6.
            if (_data.state == (int)MissionState.FINISHED || _data.state == (int)MissionState.COMMIT)
            {
                JianImg.SetSprite("lock");
                UIGoodsItem.SetIconAphla(1.0f);
            }
            else
            {
                JianImg.SetSprite("unlock");
                UIGoodsItem.SetIconAphla(0.6f);
            }

            // The icon comes from the type id of the first parsed coin entry. The amount is
            // GetCondtionValue over the whole parsed list, whereas the mission row prints the
            // first entry's second field.
            List<string[]> coinsStr = ConditionUtil.ParseCondition(config.coins);
            UIGoodsItem.data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(coinsStr[0]));
            UIGoodsItem.SetFrame(0);
            UIGoodsItem.SetNumStr(string.Format("x{0}", ConditionUtil.GetCondtionValue(coinsStr)));
        }
    }


    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value as p_party_item;
            if (_data != null)
            {
                // The config is fetched before UpdateUI, which reads config.conds and
                // config.coins. A value that is not a p_party_item leaves the display unchanged.
                config = Singleton<PartyDataMgr>.Instance.GetPartyItemConfig(PartyDataMgr.DRAGONDAYS_ITEM, _data.id);
                UpdateUI();
            }
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }
}
