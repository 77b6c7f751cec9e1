/*
 * Pop-up that scrolls through up to three rank cards: last season's, the current stage and the
 * next stage. Each time it is enabled, Show rebuilds the childs list in that order, skipping cards
 * with no data, and snaps the scroll view to the current card. The snap callback then updates the
 * prev/next buttons and the title from whichever card is centered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIStagePanel : BaseUI {

    /// <summary>
    /// Visible cards in scroll order; their indices are the snap indices used by the buttons and
    /// OnSnapCenter.
    /// </summary>
    private List<UIStageListItem> childs = new List<UIStageListItem>();

    private GUIScrollRectSnap snap;
    private Button prevBtn;
    private Button nextBtn;
    private Button InfoButton;

    private UIStageListItem LastRaceItem;
    private UIStageListItem CurrentRaceItem;
    private UIStageListItem NextRaceItem;

    private Text TitleText;
    private Text InfoText;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy props = GetComponent<PropsProxy>();
        snap = props.GetGameObject("ScrollView").AddComponent<GUIScrollRectSnap>();
        Shaders.RefreshShader(props.GetGameObject("ScrollView").transform.GetChild(0).GetComponent<Image>().material);
        snap.onCenter += OnSnapCenter;
        prevBtn = props.Get<Button>("PrevBtn");
        prevBtn.AddListener(OnPrevBtnClick);
        nextBtn = props.Get<Button>("NextBtn");
        nextBtn.AddListener(OnNextBtnClick);
        InfoButton = props.Get<Button>("InfoButton");
        InfoButton.AddListener(OnInfoButtonClick);

        LastRaceItem = props.GetGameObject("LastRaceItem").AddComponent<UIStageListItem>();
        CurrentRaceItem = props.GetGameObject("CurrentRaceItem").AddComponent<UIStageListItem>();
        NextRaceItem = props.GetGameObject("NextRaceItem").AddComponent<UIStageListItem>();

        TitleText = props.Get<Text>("TitleText");
        InfoText = props.Get<Text>("InfoText");
    }

    void OnPrevBtnClick()
    {
        // Clamped to 0..childs.Count - 1, so clicks at either end stay put.
        snap.GoToIndex(Mathf.Max(0,snap.currentIndex - 1));
    }

    void OnNextBtnClick()
    {
        snap.GoToIndex(Mathf.Min(childs.Count - 1, snap.currentIndex + 1));
    }

    void OnInfoButtonClick()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(Singleton<StageDataMgr>.Instance.GetInfoTip(),"升降星说明");
    }

    void OnEnable()
    {
        Show();
    }

    public void Show()
    {
        // Cleared first because Show runs on every enable; cards are added Last, Current, Next so
        // their indices match the scroll order.
        childs.Clear();

        Game.p_race raceInfo = Singleton<Global>.Instance.role.race;
        // A last-season level and xp both 0 means no previous season, so that card is hidden and
        // left out of childs.
        if(raceInfo.last_stage_lv == 0 && raceInfo.last_stage_xp == 0)
        {
            GameUtility.SetActiveSelf(LastRaceItem.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(LastRaceItem.gameObject, true);
            LastRaceItem.Show(raceInfo.last_stage_lv, raceInfo.last_stage_xp);
            childs.Add(LastRaceItem);
        }

        CurrentRaceItem.Show(Singleton<Global>.Instance.role.stage_lv, Singleton<Global>.Instance.role.stage_xp);
        childs.Add(CurrentRaceItem);

        // The next card appears only if a stage config exists for level + 1, and always with 0
        // stars.
        int nextLv = Singleton<Global>.Instance.role.stage_lv + 1;
        if(Singleton<StageDataMgr>.Instance.GetStage(nextLv) == null)
        {
            GameUtility.SetActiveSelf(NextRaceItem.gameObject, false);
        }
        else
        {
            GameUtility.SetActiveSelf(NextRaceItem.gameObject, true);
            NextRaceItem.Show(nextLv, 0);
            childs.Add(NextRaceItem);
        }

        // Child positions are updated before snapping; the current card ends at index 0 or 1,
        // depending on the last-season card.
        snap.UpdateChildPos();
        snap.GoToIndex(childs.IndexOf(CurrentRaceItem));
    }

    void OnSnapCenter(int index)
    {
        // Prev hides at the first index and next at the last; with one card both hide.
        GameUtility.SetActiveSelf(prevBtn.gameObject, index != 0);
        GameUtility.SetActiveSelf(nextBtn.gameObject, index != childs.Count - 1);
        if (childs[index] == LastRaceItem)
        {
            TitleText.text = "上个赛季";
        }
        if (childs[index] == CurrentRaceItem)
        {
            TitleText.text = "当前段位";
        }
        if (childs[index] == NextRaceItem)
        {
            TitleText.text = "下个段位";
        }
    }

    void UpdateInfo()
    {
        string originText = "当前段位（{0}）升降星规则\n在个人模式中排名前{1}名，加{2}星\n在团战模式中获得胜利，加1星";
        ConfigStageData stage = Singleton<StageDataMgr>.Instance.GetStage(Singleton<Global>.Instance.role.stage_lv);
        ConfigMapData vmap = Singleton<SceneConfigMgr>.Instance.GetMapConfig(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP);
        Game.f_vmap_stage  vmapStage = null;
        // The loop keeps the last vmap stage whose id equals the role's stage level; its
        // win_ranking and win_val fill the second and third placeholders.
        for (int i = 0; i < vmap.stage.Count; i++)
        {
            if (Singleton<Global>.Instance.role.stage_lv == vmap.stage[i].id)
            {
                vmapStage = vmap.stage[i];
            }
        }
        InfoText.text = string.Format(originText,stage.name, vmapStage.win_ranking, vmapStage.win_val);
    }
}
