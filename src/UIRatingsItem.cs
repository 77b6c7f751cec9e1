/*
 * Shows the role's stage name, icon and stars. It redraws when enabled and whenever LOGIN_SUCC
 * fires. The last level and xp drawn are kept, so a refresh redraws only when either one changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRatingsItem : MonoBehaviour
{
    #region UI

    /// <summary>
    /// 段位名称
    /// </summary>
    Text ratingsName;
    /// <summary>
    /// 达到5星后的副本分数
    /// </summary>
    Text starMoreText;
    /// <summary>
    /// 当前段位ICON
    /// </summary>
    GUIChangeSpriteImage ratingsIcon;
    /// <summary>
    /// 星星父物体
    /// </summary>
    GameObject starItemsGO;
    /// <summary>
    /// 星动画物体
    /// </summary>
    GameObject starMoreItemGO;
    /// <summary>
    /// 显示的星星形象
    /// </summary>
    List<Image> starItems;

    #endregion

    #region 数据

    /// <summary>
    /// Both start at 0, so a role whose level and xp are both still 0 is never drawn until one of
    /// them changes.
    /// </summary>
    byte lv;
    uint xp;

    #endregion


    #region UI

    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();

        ratingsName = props.Get<Text>("TEX_RatingsName");
        ratingsIcon = props.Get<GUIChangeSpriteImage>("IMG_RatingsIcon");
        starItemsGO = props.GetGameObject("StarItems");
        starMoreItemGO = props.GetGameObject("StarMoreItem");
        // starMoreText is taken from the Text component on the StarItems object.
        starMoreText = starItemsGO.GetComponent<Text>();
        starItems = new List<Image>();
        // The loop runs for i = 1 and 2, so two star images are collected.
        for(int i=1;i<3;i++)
        {
            starItems.Add(props.Get<Image>("IMG_StarItem"+i));
        }
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC,UpdateData);
        UpdateData();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.LOGIN_SUCC, UpdateData);
    }

    /// <summary>
    /// 更新段位显示
    /// </summary>
    public void UpdateData()
    {
        if (Global.Instance.role == null)
        {
            return;   
        }

        if(Global.Instance.role.lv != lv || Global.Instance.role.xp != xp)
        {
            lv = Global.Instance.role.lv;
            xp = Global.Instance.role.xp;

            // The stage row is looked up by the role's level, and the icon name is built from the
            // same level.
            ConfigStageData sdata = Singleton<StageDataMgr>.Instance.GetStage(lv);

            ratingsIcon.sprite = ratingsIcon.GetSprite("tex_rank_icon_" + Global.Instance.role.lv);
            ratingsName.text = sdata.name;
           // From level 3 on, the star-more object replaces the separate stars. Below that, star i
           // is shown when xp > i, so an xp of 1 shows only the first star.
           if(Global.Instance.role.lv >=3)
           {
               starMoreItemGO.SetActive(true);
               starItemsGO.SetActive(false);
           }
           else
           {
               starMoreItemGO.SetActive(false);
               starItemsGO.SetActive(true);
               for(int i=0,length=starItems.Count;i<length;i++)
               {
                   starItems[i].gameObject.SetActive(xp>i);
               }
           }
        }
    }

    #endregion
}
