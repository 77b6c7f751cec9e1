/*
 * Season intro popup: each time it is enabled it fills the end-time text, background and last
 * stage from the player's race record, and closing it opens the qualifying panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Game;

public class UINewRacePanel : BaseUI
{

    GUIIcon BG;
    GameObject LastItem;
    UIStageBigItem stageBigItem;

    Button EnterBtn;
    Text InfoText;
    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = GetComponent<PropsProxy>();
        BG = proxy.GetGameObject("BG").AddComponent<GUIIcon>();
        LastItem = proxy.GetGameObject("LastItem");
        stageBigItem = proxy.GetGameObject("UIStageBigItem").AddComponent<UIStageBigItem>();
        InfoText = proxy.Get<Text>("InfoText");

        EnterBtn = proxy.Get<Button>("EnterBtn");
        EnterBtn.AddListener(OnEnterBtnClick);
    }

    /// <summary>
    /// Show runs on every enable, so reopening refreshes from the current race record.
    /// </summary>
    void OnEnable()
    {
        Show();
    }

    void OnEnterBtnClick()
    {
        CloseUI();
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        UIPanelMgr.Instance.ShowQualifyingPanel();
    }

    void Show()
    {
        p_race race = Singleton<Global>.Instance.role.race;
        // Reads the end time from the config with id 2; DateTime.Parse throws if ends is not a
        // parsable date.
        ConfigRace config = RaceController.Instance.GetRaceConfig(2);
        DateTime endData = DateTime.Parse(config.ends);
        string infoStr = string.Empty;
        // No end-time text is shown when race.id is 1.
        if (race.id!=1)
        {
            infoStr = string.Format("第{0}赛季截止时间：{1}", race.id, endData.ToString("M月d号H点"));
        }

        InfoText.text = infoStr;
        BG.Load(AssetBundleURL.GetRacePopBG(race.id.ToString()));
        // A zero last_stage_lv hides the previous-stage item.
        if (race.last_stage_lv != 0)
        {
            GameUtility.SetActiveSelf(LastItem, true);
            ConfigStageData data = Singleton<StageDataMgr>.Instance.GetStage(race.last_stage_lv);
            stageBigItem.SetStage(data.reset_id, 0);
        }
        else
        {
            GameUtility.SetActiveSelf(LastItem, false);
        }
    }
}
