/*
 * Grid row renderer for one mission of the DRAGONDAYS party. Setting data fetches the mission's
 * config and redraws the description, progress, reward and buttons. The buttons depend on state:
 * Go while neither FINISHED nor COMMIT, Get when FINISHED, and none after COMMIT. Go runs the
 * first condition's game_event command and then closes the notice panel; Get asks PartyController
 * for the reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UIDragondayMissionListItem : MonoBehaviour, IDataRenderer
{
    private GUIGoodsItem UIGoodsItem;
    private Text InfoText;
    private Text StateText;
    private Button GoBtn;
    private Button GetBtn;
    private GameObject FinishImg;

    private p_party_item _data;
    private f_party_item config;
    private int _index;
    private bool _selected;

    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        UIGoodsItem = pp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        InfoText = pp.Get<Text>("InfoText");
        StateText = pp.Get<Text>("StateText");
        GoBtn = pp.Get<Button>("GoBtn");
        GoBtn.AddListener(OnGoBtnClick);
        GetBtn = pp.Get<Button>("GetBtn");
        GetBtn.AddListener(OnGetBtnClick);
        FinishImg = pp.GetGameObject("FinishImg");
    }

    void OnGoBtnClick()
    {
        // This reads config, so it depends on data having been set with a known id.
        BaseController<GotoController>.Instance.ExecuteCMD(config.conds[0].game_event);
        BaseController<NoticeController>.Instance.CloseNoticePanel();
    }

    void OnGetBtnClick()
    {
        // Claims against the DRAGONDAYS party, whereas the reward rows claim against
        // DRAGONDAYS_ITEM.
        BaseController<PartyController>.Instance.RequestPartyRecy(PartyDataMgr.DRAGONDAYS, _data.id);
    }

    void UpdateUI()
    {
        // Drawing is skipped when no config is found for the id, which leaves the row's previous
        // contents.
        if (_data != null && config != null)
        {
            GameUtility.SetActiveSelf(FinishImg.gameObject, _data.state == (int)MissionState.COMMIT);
            
            // FINISHED shows only Get, COMMIT hides both buttons, and every other state shows only
            // Go.
            if (_data.state == (int)MissionState.FINISHED)
            {
                GameUtility.SetActiveSelf(GetBtn.gameObject, true);
                GameUtility.SetActiveSelf(GoBtn.gameObject, false);
            }
            else if (_data.state == (int)MissionState.COMMIT)
            {
                GameUtility.SetActiveSelf(GetBtn.gameObject, false);
                GameUtility.SetActiveSelf(GoBtn.gameObject, false);
            }
            else
            {
                GameUtility.SetActiveSelf(GoBtn.gameObject, true);
                GameUtility.SetActiveSelf(GetBtn.gameObject, false);
            }
            
            InfoText.text = config.desc;

            // A committed mission shows the config target as full progress, e.g. 5/5; others show
            // the stored counter over the target, e.g. 2/5.
            if (_data.state == (int)MissionState.COMMIT)
            {
                StateText.text = string.Format("{0}/{1}", config.conds[0].cnt, config.conds[0].cnt);
            }
            else
            {
                StateText.text = string.Format("{0}/{1}", _data.conds[0], config.conds[0].cnt);
            }
            
            List<string[]> coinsStr = ConditionUtil.ParseCondition(config.coins);
            UIGoodsItem.data = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(coinsStr[0]));
            UIGoodsItem.SetFrame(0);
            // Prints the raw second field of the first parsed coin entry; for example, a field of
            // 50 shows x50.
            UIGoodsItem.SetNumStr(string.Format("x{0}", coinsStr[0][1]));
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
                config = Singleton<PartyDataMgr>.Instance.GetPartyItemConfig(PartyDataMgr.DRAGONDAYS, _data.id);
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
