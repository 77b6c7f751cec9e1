/*
 * Shows a stage badge. SetStage looks up the stage config for a level, sets its icon and name, and
 * chooses between a row of stars and a single number. Awake caches the Image of every child under
 * StarGroup and StarBgGroup so that SetStage can switch them on by index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStageSmallItem : MonoBehaviour
{
    GUIStageSmallIcon Icon;
    Text StageText;
   
    GameObject StarGroup; 
    GameObject StarBgGroup;
    GameObject TopStageItem;
    Text TopStageText;
    List<Image> StarGroups;
    List<Image> StarBgGroups;

    /// <summary>
    /// Controls whether StarGroup or TopStageItem may appear at all. The star Images are enabled or
    /// disabled either way.
    /// </summary>
    public bool showStar = true;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        Icon = proxy.GetGameObject("Icon").AddComponent<GUIStageSmallIcon>();
        StageText = proxy.Get<Text>("StarText");
        StarGroup = proxy.GetGameObject("StarGroup");
        StarGroups = new List<Image>();
        for (int i = 0; i < StarGroup.transform.childCount; i++)
        {
            StarGroups.Add(StarGroup.transform.GetChild(i).GetComponent<Image>());
        }
        StarBgGroup = proxy.GetGameObject("StarBgGroup");
        StarBgGroups = new List<Image>();
        for (int i = 0; i < StarBgGroup.transform.childCount; i++)
        {
            StarBgGroups.Add(StarBgGroup.transform.GetChild(i).GetComponent<Image>());
        }
        TopStageItem = proxy.GetGameObject("TopStageItem");
        TopStageText = proxy.Get<Text>("TopStageText");
    }

    public void SetStage(int lv, int xp, bool showEffect = false)
    {
        // lv must have a stage config, because the result is used without a null check.
        ConfigStageData data = Singleton<StageDataMgr>.Instance.GetStage(lv);
        Icon.SetIcon(data.icon);
        int starCount = data.xp;
        // When the config's xp is above 6, the number replaces the stars. For example, a config
        // value of 10 with xp 7 shows "7" in TopStageText, and all star Images are switched off.
        if (starCount > 6)
        {
            GameUtility.SetActiveSelf(StarGroup, false);
            GameUtility.SetActiveSelf(TopStageItem, showStar);
            TopStageText.text = xp.ToString();
            StageText.text = data.name;
            for (int i = 0; i < StarBgGroups.Count; i++)
            {
                StarBgGroups[i].enabled = false;
            }
            for (int i = 0; i < StarGroups.Count; i++)
            {
                StarGroups[i].enabled = false;
            }
        }
        else
        {
            GameUtility.SetActiveSelf(StarGroup, showStar);
            GameUtility.SetActiveSelf(TopStageItem, false);
            StageText.text = data.name;
            for (int i = 0; i < StarBgGroups.Count; i++)
            {
                // Background slots light up for i < starCount - 1, so a config value of 4 lights
                // slots 0 to 2.
                StarBgGroups[i].enabled = (i < starCount - 1 && data.xp <= 6);
            }
            for (int i = 0; i < StarGroups.Count; i++)
            {
                // Filled stars follow the passed xp, so xp 2 lights slots 0 and 1; xp at or above
                // the child count lights them all.
                StarGroups[i].enabled = (i < xp);
            }
        }
    }
}
