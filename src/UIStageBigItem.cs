/*
 * Shows one rank stage: its big icon, its name and progress as stars on a circle, or as a number
 * when the stage holds more than six. SetStage redraws from a level and star count, and rebuilds
 * icon, name and level digits only when the level differs from the cached one. ShowEffect first
 * draws the old state, then animates to the new one with DOTween scaling and EffectManager
 * effects. It calls SetStage with the new values only when the animation chain reaches its end.
 * Awake has to run before either method, since it builds the star and digit lists from the
 * prefab's children.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class UIStageBigItem : MonoBehaviour {

    private GUIAltasIcon Icon;
    private Text StageText;
    private GameObject starGroup;
    private UILayoutCircle starGroupLayout;
    private GameObject StarNumItem;
    private Text StarNumText;

    private List<GUIChangeSpriteImage> stars;
    private List<GUIAltasIcon> numIcons;
    private GameObject numItem;
    /// <summary>
    /// Caches the level last drawn; it starts at 0, so a first SetStage with level 0 skips
    /// UpdateLv.
    /// </summary>
    private int _lastLv;
    private int _lastXp;
    private Effect bgEffect;//背景特效

    /// <summary>
    /// 特效
    /// </summary>
    private Transform effectParent;
    private Transform effectStar;
    /// <summary>
    /// Local start position of effectStar, restored before and after each flying-star tween.
    /// </summary>
    private Vector3 effectPos;

    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        Icon = props.GetGameObject("Icon").AddComponent<GUIAltasIcon>();
        Icon.assetbundleUrl = AssetBundleURL.STAGE_ICON_PATH;
        StageText = props.Get<Text>("StageText");
        starGroup = props.GetGameObject("StarGroup");
        // Stars are laid out on a circle of radius 170 with radial 28; SetStage later changes only
        // its origin.
        starGroupLayout = starGroup.AddComponent<UILayoutCircle>();
        starGroupLayout.radius = 170;
        starGroupLayout.radial = 28;
        StarNumItem = props.GetGameObject("StarNumItem");
        StarNumText = props.Get<Text>("StarNumText");

        // The stars list follows the child order of StarGroup, so child i is star i in every index
        // below.
        int count = starGroup.gameObject.transform.childCount;
        stars = new List<GUIChangeSpriteImage>();
        for (int i = 0; i < count; i++)
        {
            stars.Add(starGroup.gameObject.transform.GetChild(i).GetComponent<GUIChangeSpriteImage>());
        }

        
        numIcons = new List<GUIAltasIcon>();
        numItem = props.GetGameObject("Nums");
        // Digit icons likewise follow child order; UpdateLvNum needs at least three of them.
        for(int i = 0; i < numItem.transform.childCount; i++)
        {
            GUIAltasIcon iconItem = numItem.transform.GetChild(i).gameObject.AddComponent<GUIAltasIcon>();
            iconItem.assetbundleUrl = AssetBundleURL.STAGE_ICON_PATH;
            numIcons.Add(iconItem);
        }

        effectParent = transform.FindChild("EffectParent");
        effectStar = transform.FindChild("EffectStar");
        // effectStar is optional; without it ShowEffect logs an error and does nothing.
        if (effectStar != null)
        {
            effectPos = effectStar.localPosition;
        }
    }

    public void ShowBgEffect()
    {
        // The effect is kept after the first call, so repeated calls don't create more.
        if (bgEffect == null)
        {
            bgEffect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_28", transform, -1f, 0f);
        }
    }

    /// <summary>
    /// Hides every digit, then picks the prefix from group (below 5 lan, else hong) and shows icons
    /// by num. 1 to 3 show that many _1 icons, 4 shows _1 then _2, 5 shows a single _3, and any
    /// other num leaves all hidden. E.g. num 4 with group 6 gives hong_1, hong_2.
    /// </summary>
    private void UpdateLvNum(int num, int group)
    {
        for (int i = 0; i < numIcons.Count; i++)
        {
            GameUtility.SetActiveSelf(numIcons[i].gameObject, false);
        }
        string type = group < 5 ? "lan" : "hong";
        switch (num)
        {
            case 1:
                numIcons[0].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[0].gameObject, true);
                break;
            case 2:
                numIcons[0].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[0].gameObject, true);
                numIcons[1].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[1].gameObject, true);
                break;
            case 3:
                numIcons[0].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[0].gameObject, true);
                numIcons[1].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[1].gameObject, true);
                numIcons[2].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[2].gameObject, true);
                break;
            case 4:
                numIcons[0].SetIcon(type + "_1");
                GameUtility.SetActive(numIcons[0].gameObject, true);
                numIcons[1].SetIcon(type + "_2");
                GameUtility.SetActive(numIcons[1].gameObject, true);
                break;
            case 5:
                numIcons[0].SetIcon(type + "_3");
                GameUtility.SetActive(numIcons[0].gameObject, true);
                break;
        }
    }

    //设置星级
    private void UpdateLv(int lv)
    {
        ConfigStageData instance = Singleton<StageDataMgr>.Instance.GetStage(lv);
        int xp = instance.xp;
        // The stage's xp is its star capacity: above 6 only the number counter is shown, otherwise
        // the stars and level digits.
        if (xp > 6)
        {
            GameUtility.SetActiveSelf(StarNumItem, true);
            GameUtility.SetActiveSelf(numItem, false);
            GameUtility.SetActiveSelf(starGroup, false);
        }
        else
        {
            GameUtility.SetActiveSelf(StarNumItem, false);
            GameUtility.SetActiveSelf(numItem, true);
            GameUtility.SetActiveSelf(starGroup, true);

            UpdateLvNum(instance.index, instance.group);
            for (int i = 0; i < stars.Count; ++i)
            {
                // Stars with an index below xp - 1 stay active: for xp 4, stars 0, 1 and 2 are
                // shown and the rest hidden.
                if (i < xp - 1)//显示
                {
                    GameUtility.SetActiveSelf(stars[i].gameObject, true);
                }
                else//隐藏
                {
                    GameUtility.SetActiveSelf(stars[i].gameObject, false);
                }
            }
        }
        StageText.text = instance.name;
        Icon.SetIcon(instance.bigicon);
    }

    public void SetStage(int lv, int xp, bool showEffect = false)
    {
        // With showEffect true the call returns at once and changes nothing.
        if (showEffect)
        {
            return;
        }
        if (_lastLv != lv)
        {
            UpdateLv(lv);
            _lastLv = lv;
        }

        // Capacity is looked up again on every call, even when the level did not change.
        int xpMax = Singleton<StageDataMgr>.Instance.GetStage(lv).xp;
        if (xpMax > 6)
        {
            StarNumText.text = xp.ToString();
            return;
        }
        // The first xp stars are lit and the rest unlit: xp 2 lights stars 0 and 1.
        for (int i = 0; i < stars.Count; ++i)
        {
            if (i < xp)
            {
                stars[i].SetSprite("on");
            }
            else
            {
                stars[i].SetSprite("off");
            }
        }

        // Only capacities 4 and 6 reset the circle origin (0 and 90) and re-run the layout; other
        // capacities keep the last origin.
        if (xpMax == 4)
        {
            starGroupLayout.origin = 0;
            starGroupLayout.UpdateLayout();
        }
        else if (xpMax == 6)
        {
            starGroupLayout.origin = 90;
            starGroupLayout.UpdateLayout();
        }
    }

    public void ShowEffect(int olv, int oxp, int lv, int xp)
    {
        if (effectStar == null)
        {
            GLogger.LogError("StageBigItem 没有effectStar 却播放特效");
            return;
        }
        if (effectParent == null)
        {
            effectParent = transform;
        }
        // The old state is drawn first so the animation starts from it; stage is captured by the
        // callbacks below.
        SetStage(olv, oxp);
        ConfigStageData stage = Singleton<StageDataMgr>.Instance.GetStage(lv);
        // Level up: digits and icon shrink to 0.03 x-scale over 0.6 s. When the icon tween ends, a
        // medal effect chosen by group (below 5, 5, 6 and above) and a name effect play, then the
        // new stage is drawn and both scale back to 1.
        if (lv > olv)//上升
        {
            numItem.transform.DOScaleX(0.03f, 0.6f);
            Tweener t = Icon.transform.DOScaleX(0.03f, 0.6f);
            t.OnComplete(() =>
            {
                if (stage.group < 5)//铜牌
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_24", effectParent, 0.2f, 0f);
                }
                else if (stage.group < 6)//银牌
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_25", effectParent, 0.2f, 0f);
                }
                else//金牌
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_26", effectParent, 0.2f, 0f);
                }
                Singleton<EffectManager>.Instance.PlayUIEffect("u002_27", StageText.transform, 0.4f, 0f);

                SetStage(lv, xp);
                Icon.transform.DOScaleX(1, 0.6f);
                numItem.transform.DOScaleX(1, 0.6f);
            });
        }
        else if (lv < olv)//下降
        {
            numItem.transform.DOScaleX(0.03f, 0.6f);
            Tweener t1 = Icon.transform.DOScaleX(0.03f, 0.6f);
            t1.OnComplete(() =>
            {
                SetStage(lv, xp);

                Icon.transform.DOScaleX(1, 0.6f);
                numItem.transform.DOScaleX(1, 0.6f);
            });
        }
        else//等级相同
        {
            // Stars gained at the same level: with a counter, one effect plays and the stage
            // redraws at once.
            if (xp > oxp)
            {
                if (stage.xp > 6)
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_27", StarNumText.transform, 0.4f, 0f);
                    SetStage(lv, xp);
                }
                else
                {
                    // Chain for star mode: u002_21 plays, then effectStar flies from its start to
                    // star xp - 1 in 0.5 s, then u002_22 plays on that star. Only when it ends is
                    // the new count drawn. xp must be at least 1 here.
                    Effect effect_a = Singleton<EffectManager>.Instance.PlayUIEffect("u002_21", effectParent, 0.3f, 0f);
                    effect_a.SetPlayEndCallBack((effet) =>
                    {
                        //移动星星
                        effectStar.localPosition = effectPos;
                        GameUtility.SetActiveSelf(effectStar.gameObject, true);
                        Tweener t2 = effectStar.DOMove(stars[xp - 1].transform.position, 0.5f);
                        t2.OnComplete(() =>
                        {
                            GameUtility.SetActiveSelf(effectStar.gameObject, false);
                            effectStar.localPosition = effectPos;
                            Effect effect = Singleton<EffectManager>.Instance.PlayUIEffect("u002_22", stars[xp - 1].transform, 0.3f, 0f);
                            effect.SetPlayEndCallBack((_effect) =>
                            {
                                SetStage(lv, xp);
                            });
                        });
                    });
                }
            }
            else if (xp < oxp)
            {
                if (stage.xp > 6)
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_27", StarNumText.transform, 0.4f, 0f);
                    SetStage(lv, xp);
                }
                else
                {
                    // Losing stars plays u002_23 on the last old lit star, index oxp - 1, and
                    // redraws at once; oxp is at least 1 whenever xp is 0 or more.
                    Singleton<EffectManager>.Instance.PlayUIEffect("u002_23", stars[oxp - 1].transform, 0.4f, 0f);
                    SetStage(lv, xp);
                }
            }
        }
    }
}
