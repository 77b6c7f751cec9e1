/*
 * Grid row renderer for one p_mission, drawn from its MissionConfig. It shows the name, the
 * description with progress on the first condition, the first coin amount as a score, and a state
 * label. Get shows only when FINISHED and Go only while CURRENT; they call MissionController to
 * commit the mission or to open its go panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UIVipMissionItem : MonoBehaviour, IDataRenderer
{
    private MissionConfig missionConfig;
    private Text NameText;
    private Text StateText;
    private Text InfoText;
    private Text ScoreText;
    private Button GetButton;
    private Button GoButton;

    private p_mission _data;
    private int _index;

    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        NameText = pp.Get<Text>("NameText");
        StateText = pp.Get<Text>("StateText");
        InfoText = pp.Get<Text>("InfoText");
        ScoreText = pp.Get<Text>("ScoreText");
        GetButton = pp.Get<Button>("GetButton");
        GetButton.AddListener(OnGetBtnClick);
        GoButton = pp.Get<Button>("GoButton");
        GoButton.AddListener(OnGoBtnClick);
    }

    void OnGoBtnClick()
    {
        BaseController<MissionController>.Instance.ShowGoMissionPanel(_data.id);
    }

    void OnGetBtnClick()
    {
        BaseController<MissionController>.Instance.RequestMissionCommit(_data.id);
    }

    void UpdateUI()
    {
        NameText.text = missionConfig.name;
        // Progress reads only the first condition, e.g. desc（3/5）. A mission with more conditions
        // is logged as an error below but still drawn this way.
        InfoText.text = string.Format("{0}（{1}/{2}）", missionConfig.desc, _data.conds[0], missionConfig.conds[0].cnt);

        List<string[]> coinsStr = ConditionUtil.ParseCondition(missionConfig.coins);
        // The score text is left unchanged when the coin string parses to nothing.
        if (coinsStr != null && coinsStr.Count > 0)
        {
            ScoreText.text = string.Format("{0}活跃度", coinsStr[0][1]);
        }

        if (_data.conds.Count > 1)
        {
            GLogger.LogError("多条件任务");
        }

        GameUtility.SetActiveSelf(GetButton.gameObject, _data.state == (int)MissionState.FINISHED);
        GameUtility.SetActiveSelf(GoButton.gameObject, _data.state == (int)MissionState.CURRENT);

        // CURRENT and COMMIT get a label; every other state, FINISHED included, clears it and
        // shows the Get button instead.
        if (_data.state == (int)MissionState.CURRENT)
        {
            StateText.text = "进行中";
        }
        else if (_data.state == (int)MissionState.COMMIT)
        {
            StateText.text = "已完成";
        }
        else
        {
            StateText.text = string.Empty;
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
            // The setter expects a p_mission, and fetches the config before UpdateUI reads both.
            _data = value as p_mission;
            missionConfig = Singleton<MissionDataMgr>.Instance.GetMissionConfig(_data.id);
            UpdateUI();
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

    /// <summary>
    /// Selection has no visual effect on this row.
    /// </summary>
    public void SetSelected(bool value)
    {
    }
}
