/*
 * Renders one level step in a growth track, keyed on a MissionConfig. The data setter stores the
 * config and redraws. UpdateUI marks the step matching the role's level with an arrow and the
 * player's head icon, and shows a dot when the step's mission is finished. The index staggers odd
 * items upward and swaps the arrows. While enabled, the item redraws on MISSION_UPDATE for its own
 * mission.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIGrowupLvItem : MonoBehaviour, IDataRenderer 
{
    private MissionConfig missionConfig;

    private RectTransform bgRect;

    private GameObject bg;

    private GameObject bgSelected;

    private GameObject rightArrowUp;

    private GameObject rightArrowDown;

    private Text lvText;

    private GameObject currentArrow;

    private UIHeadIcon headIcon;

    private GameObject point;

    private Vector2 defaultPoint;

    private Game.p_mission missionData;

    private int _index;

    private bool _selected;

    private void Awake()
    {
        PropsProxy component = base.GetComponent<PropsProxy>();

        this.bgRect = component.Get<RectTransform>("BGItems");
        // Captured before any index is applied, so every index set offsets from the same base
        // instead of adding up. For example, base (0, -20) gives (0, -20) for index 2 and (0, -10)
        // for index 3.
        defaultPoint = bgRect.anchoredPosition;
        this.bg = component.GetGameObject("BG");
        this.bgSelected = component.GetGameObject("BGChecked");
        this.rightArrowUp = component.GetGameObject("rightArrowUp");
        this.rightArrowDown = component.GetGameObject("rightArrowDown");
        this.lvText = component.Get<Text>("LvText");
        this.currentArrow = component.GetGameObject("CurrentLv");
        this.headIcon = component.GetGameObject("HeadIcon").AddComponent<UIHeadIcon>();
        this.point = component.GetGameObject("Point");
    }

    private void OnEnable()
    {
        // Redraws only when data was already assigned, since UpdateUI dereferences the config.
        if (this.missionConfig != null)
        {
            this.UpdateUI();
        }
        GameDispatcher.AddEventListener<Game.p_mission>("MISSION_UPDATE", OnMissionUpdate);
    }

    public void OnDisable()
    {
        GameDispatcher.RemoveEventListener<Game.p_mission>("MISSION_UPDATE", OnMissionUpdate);
    }

    private void OnMissionUpdate(Game.p_mission m)
    {
        // missionData is filled only in UpdateUI, so events are ignored until the item has drawn
        // once.
        if (m != null && missionData != null && m.id == missionData.id)
        {
            this.UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // The selection flag is reapplied because SetSelected can run before data is assigned.
        GameUtility.SetActiveSelf(this.bgSelected, this._selected);
        this.lvText.text = this.missionConfig.name;
        if (Singleton<Global>.Instance.role.lv == this.missionConfig.lv)
        {
            GameUtility.SetActiveSelf(this.currentArrow, true);
            this.headIcon.SetHeadIcon(Singleton<Global>.Instance.GetMyHeadIconUrl(), Singleton<Global>.Instance.role.feature.border);
        }
        else
        {
            GameUtility.SetActiveSelf(this.currentArrow, false);
        }
        // The live mission is fetched on every draw; a null result hides the dot.
        missionData = Singleton<MissionDataMgr>.Instance.GetMission(missionConfig.id);
        GameUtility.SetActiveSelf(this.point, missionData != null && missionData.state == (int)MissionState.FINISHED);
    }

    public object data
    {
        get { return this.missionConfig; }
        set
        {
            this.missionConfig = (value as MissionConfig);
            this.UpdateUI();
        }
    }

    public int index
    {
        get { return this._index; }
        set 
        { 
            this._index = value;
            if (this._index % 2 == 0)
            {
                this.bgRect.anchoredPosition = this.defaultPoint;
                GameUtility.SetActiveSelf(this.rightArrowUp, true);
                GameUtility.SetActiveSelf(this.rightArrowDown, false);
            }
            else
            {
                this.bgRect.anchoredPosition = this.defaultPoint + new Vector2(0f, 10f);
                GameUtility.SetActiveSelf(this.rightArrowUp, false);
                GameUtility.SetActiveSelf(this.rightArrowDown, true);
            }
        }
    }

    public void SetSelected(bool value)
    {
        this._selected = value;
        GameUtility.SetActiveSelf(this.bgSelected, this._selected);
    }
}
