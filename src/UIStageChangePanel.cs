/*
 * Result popup for a ranked stage change. Show stores the old and new level and xp, picks the
 * title and the win or lose image, plays the stage effect and writes the tip through ShowTip,
 * which reads the current map's stage rules. Closing it opens the achievement panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIStageChangePanel : BaseUI {

    GameObject LoseImg;
    GameObject WinImg;
    Text TitleText;
    UIStageBigItem stageBigItem;
    Text InfoText;

    /// <summary>
    /// Set by Show and read by ShowTip, so a ShowTip call before any Show compares zeros.
    /// </summary>
    private int oldLv;
    private int oldXp;
    private int currLv;
    private int currXp;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = GetComponent<PropsProxy>();
        LoseImg = proxy.GetGameObject("LoseImg");
        WinImg = proxy.GetGameObject("WinImg");
        TitleText = proxy.Get<Text>("TitleText");
        InfoText = proxy.Get<Text>("InfoText");
        stageBigItem = proxy.GetGameObject("UIStageBigItem").AddComponent<UIStageBigItem>();
        stageBigItem.ShowBgEffect();

        InfoText.text = string.Empty;
    }

    public void ShowTip(int ranking, int change = 0)
    {
        ConfigMapData config = Singleton<SceneConfigMgr>.Instance.GetMapConfig(Singleton<GameScene>.Instance.sceneID);
        // No map config for the current scene leaves the tip text unchanged.
        if (config==null)
        {
            return;
        }
        Game.f_vmap_stage stage = null;
        int i = 0;
        // Finds the stage rule whose id equals the old level; stage stays null when none matches.
        for (; i < config.stage.Count; i++)
        {
            if (config.stage[i].id == oldLv)
            {
                stage = config.stage[i];
                break;
            }
        }

        // On team fight maps the tip depends only on the change code and ignores the stage rule,
        // and codes outside 0 to 5 give an empty tip. Double quotes in the fetched text become
        // spaces.
        if (Singleton<Global>.Instance.IsTeamFightMap())
        {
            string tipStr = string.Empty;
            switch (change)
            {
                case 0: //胜利
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_win").Replace('"',' ');
                    break;
                case 1: //失败
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_lose").Replace('"',' ');
                    break;
                case 2: //在线不活跃
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_afk").Replace('"',' ');
                    break;
                case 3: //活跃
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_active").Replace('"',' ');
                    break;
                case 4: //失败且不活跃
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_afk_lose").Replace('"',' ');
                    break;
                case 5: //失败且时间到
                    tipStr = Singleton<Global>.Instance.GetETC("chg_stage_lose_ranking").Replace('"', ' ');
                    break;
            }

            string infoStr;
            if (currLv > oldLv || currXp > oldXp)
            {
                infoStr = tipStr;
            }
            else
            {
                infoStr = tipStr;
            }
            InfoText.text = infoStr;
            return;
        }

        // Without a matching stage rule the text stays as it was.
        if (stage != null)
        {
            string infoStr;
            // A higher level, or the same level with more xp, counts as a gain; anything else
            // shows the demotion threshold. Example: level 3 xp 2 to level 3 xp 1 is not a gain.
            if (currLv > oldLv || (currLv == oldLv && currXp > oldXp))
            {
                infoStr = string.Format("本局排名 <color='#FAFF71'>第{0}名</color>   (前{1}名加{2}星)", ranking, stage.win_ranking, stage.win_val);
            }
            else
            {
                infoStr = string.Format("本局排名 <color='#FAFF71'>第{0}名</color>   (低于{1}名降{2}星)", ranking, stage.lose_ranking, stage.lose_val);
            }

            InfoText.text = infoStr;
        }
    }

    public void Show(int olv, int oxp, int lv, int xp, int ranking)
    {
        oldLv = olv;
        oldXp = oxp;
        currLv = lv;
        currXp = xp;
        // Level decides first and xp only when levels are equal; equal level and xp still show the
        // win image.
        if (lv > olv)
        {
            TitleText.text = "恭喜你，段位提升了";
            GameUtility.SetActiveSelf(WinImg, true);
            GameUtility.SetActiveSelf(LoseImg, false);
        }
        else if (lv < olv)
        {
            TitleText.text = "很遗憾，段位降低了";
            GameUtility.SetActiveSelf(WinImg, false);
            GameUtility.SetActiveSelf(LoseImg, true);
        }
        else if (xp > oxp)
        {
            TitleText.text = "恭喜你，升星了";
            GameUtility.SetActiveSelf(WinImg, true);
            GameUtility.SetActiveSelf(LoseImg, false);
        }
        else if (xp < oxp)
        {
            TitleText.text = "很遗憾，降星了";
            GameUtility.SetActiveSelf(WinImg, false);
            GameUtility.SetActiveSelf(LoseImg, true);
        }
        else
        {
            TitleText.text = "恭喜你活跃保星";
            GameUtility.SetActiveSelf(WinImg, true);
            GameUtility.SetActiveSelf(LoseImg, false);
        }
        stageBigItem.ShowEffect(olv, oxp, lv, xp);

        // ShowTip gets change 0 here; RaceController calls it again with the stored change code.
        ShowTip(ranking);
        
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        //战斗结束，显示成就解锁界面
        MapFightController.Instance.ShowAchievementPanel();
    }
}
