/*
 * Renders one mission row with a title and progress, a description, and one of three action
 * controls chosen by state. Assigning data looks up the config and redraws. While enabled, the row
 * listens for MISSION_UPDATE and reassigns its own mission when an update with the same id
 * arrives. Odd indices turn on the background image for alternate striping.
 */
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMissionItem : MonoBehaviour, IDataRenderer {

    private Button mGoButton;

    private Button mGetButton;

    private Text mTitleText;

    private Text mInfoText;

    private GUIChangeSpriteImage mIcon;

    private Text mRewardText;

    private Text mDoneText;

    private Image Bg;

    private Game.p_mission _data;

    private MissionConfig missionConfig;

    private int _index;

    private void Awake()
    {
        PropsProxy component = base.GetComponent<PropsProxy>();
        this.Bg = component.Get<Image>("BG");
        // Uses whatever index is set at Awake, which is 0 unless already assigned, so the
        // background starts hidden; the index setter keeps it in step later.
        this.Bg.enabled = _index % 2 != 0;
        this.mGoButton = component.Get<Button>("GoButton");
        this.mGetButton = component.Get<Button>("GetButton");
        Extensions.AddListener(this.mGoButton, new UnityAction(this.OnGoButtonClick));
        Extensions.AddListener(this.mGetButton, new UnityAction(this.OnGetButtonClick));
        this.mTitleText = component.Get<Text>("TitleText");
        this.mInfoText = component.Get<Text>("InfoText");
        this.mRewardText = component.Get<Text>("RewardText");
        this.mDoneText = component.Get<Text>("DoneText");
        this.mIcon = component.Get<GUIChangeSpriteImage>("Icon");
    }

    private void UpdateView()
    {
        // Progress comes from the first condition only. For example, 3 of 10 shows as name(3/10),
        // with the numbers in green.
        mTitleText.text = string.Format("{0}(<color='#0AFF01'>{1}/{2}</color>)", missionConfig.name, _data.conds[0], missionConfig.conds[0].cnt);
        mInfoText.text = missionConfig.desc;
        // CURRENT may show the go button, as the data manager decides. FINISHED shows the claim
        // button and COMMIT shows the done text; any other state leaves the controls as they were.
        if (this._data.state == (int)MissionState.CURRENT)
        {
            this.mGoButton.gameObject.SetActive(Singleton<MissionDataMgr>.Instance.IsShowExecuteBtn(this._data));
            this.mGetButton.gameObject.SetActive(false);
            this.mDoneText.gameObject.SetActive(false);
        }
        else if (this._data.state == (int)MissionState.FINISHED)
        {
            this.mGoButton.gameObject.SetActive(false);
            this.mGetButton.gameObject.SetActive(true);
            this.mDoneText.gameObject.SetActive(false);
        }
        else if (this._data.state == (int)MissionState.COMMIT)
        {
            this.mGoButton.gameObject.SetActive(false);
            this.mGetButton.gameObject.SetActive(false);
            this.mDoneText.gameObject.SetActive(true);
        }
    }

    private void OnGoButtonClick()
    {
        BaseController<MissionController>.Instance.MissionExecute(this._data);
    }

    private void OnGetButtonClick()
    {
        // The state is checked again, so only a finished mission sends a commit.
        if (this._data.state == (int)MissionState.FINISHED)
        {
            BaseController<MissionController>.Instance.RequestMissionCommit(_data.id);
        }
    }

    private void OnEnable()
    {
        GameDispatcher.AddEventListener<Game.p_mission>("MISSION_UPDATE", new EventCallback<Game.p_mission>(this.OnMissionUpdate));
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener<Game.p_mission>("MISSION_UPDATE", new EventCallback<Game.p_mission>(this.OnMissionUpdate));
    }

    private void OnMissionUpdate(Game.p_mission mission)
    {
        if (this._data != null && mission.id == this._data.id)
        {
            // Assigning through the property fetches the config again and redraws with the
            // incoming object.
            this.data = mission;
        }
    }

    public object data
    {
        get { return _data; }
        set
        {
            _data = value as Game.p_mission;
            missionConfig = Singleton<MissionDataMgr>.Instance.GetMissionConfig(_data.id);
            this.UpdateView();
        }
    }
    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            // Unity's null check covers an index set before Awake has found the image.
            if (this.Bg)
            {
                this.Bg.enabled = _index % 2 != 0;
            }
        }
    }

    public void SetSelected(bool value)
    {
    }
}
