/*
 * Shows the guild box slot. Without a guild, or with no box fetched with 30u, it shows a locked
 * look that prompts joining. Otherwise it shows the first box's progress. For this box timeout is
 * read as a count against the config intvl that fills Bar and CDText, and once it reaches intvl
 * the box can be opened and shows an open effect. It redraws on BOX_LIST_UPDATE and
 * GUILD_LIST_UPDATE while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGuildBoxItem : MonoBehaviour, IPointerClickHandler
{
    p_box showBox;

    GUIChangeSpriteImage BoxIcon;
    GameObject UnlockItem;
    GameObject LockItem;
    GameObject ResetItem;
    Image Bar;
    Text CDText;

    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        BoxIcon = proxy.Get<GUIChangeSpriteImage>("BoxIcon");
        UnlockItem = proxy.GetGameObject("UnlockItem");
        LockItem = proxy.GetGameObject("LockItem");

        ResetItem = proxy.GetGameObject("ResetItem");

        Bar = proxy.Get<Image>("Bar");

        CDText = proxy.Get<Text>("CDText");
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.AddEventListener("GUILD_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.AddEventListener("SHOW_BOX_FLASH", OnShowBoxFlash);

        UpdateUI();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.RemoveEventListener("GUILD_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.RemoveEventListener("SHOW_BOX_FLASH", OnShowBoxFlash);
        ReleaseEffect();
    }

    void OnShowBoxFlash()
    {
        EffectManager.Instance.PlayUIEffect("u002_61", transform, 1.5f, 0);
    }

    Effect effect;

    void ReleaseEffect()
    {
        if (effect != null)
        {
            effect.Release();
            effect = null;
        }
    }

    void ShowEffect(Transform tr, float z)
    {
        if (effect == null)
        {
            ConfigBoxData config = BoxDataMgr.Instance.GetBoxConfig(showBox.typeid);

            effect = EffectManager.Instance.PlayUIEffect(config.open_effect, tr, -1, 0);

            effect.SetLoadedCallBack((_effect, bSucceed) =>
            {
                _effect.transform.localPosition = new Vector3(0, 0, z);
            });
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click acts on the box only when one is shown and the player has a guild. Otherwise it
        // opens the guild panel, or below level OpenLVMgr.GUILD shows the required level in a tip.
        if (showBox !=null && GuildDataMgr.Instance.guildId > 0)
        {
            if (showBox.state == 0)
            {
                // Here timeout is a count, not a time: the box opens with 0u once the count
                // reaches the config intvl, for example 4 of 4.
                if (showBox.timeout >= BoxDataMgr.Instance.GetBoxConfig(showBox.typeid).intvl)
                {
                    BoxController.Instance.RequestBoxOpen(showBox.id, 0u);
                }
                else
                {
                    TipsManager.Instance.Tip("与公会成员进行4场游戏即可打开公会宝箱");
                }
            }
            else
            {
                TipsManager.Instance.Tip("0点刷新1个公会宝箱");
            }
        }
        else
        {
            if (Global.Instance.role.lv >= OpenLVMgr.GUILD)
            {
                GameDispatcher.Dispatch("SHOW_GUILD_PANEL");
            }
            else
            {
                TipsManager.Instance.Tip(string.Format("公会功能{0}级开启", OpenLVMgr.GUILD));
            }

        }
    }
    
    void OnBoxListUpdate()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        // Without a guild the slot returns to the locked look and drops showBox, so clicks fall
        // through to the guild branch.
        if (GuildDataMgr.Instance.guildId <= 0)
        {
            showBox = null;

            ReleaseEffect();

            CDText.text = "加入公会";

            GameUtility.SetActiveSelf(LockItem, true);
            GameUtility.SetActiveSelf(UnlockItem, false);
            GameUtility.SetActiveSelf(ResetItem, false);

            BoxIcon.SetSprite("lock");
            BoxIcon.enabled = true;

            return;
        }

        List<p_box> guildList = BoxDataMgr.Instance.GetBoxList(30u);

        if (guildList.Count > 0)
        {
            // Only the first entry is shown; the list is not sorted.
            showBox = guildList[0];

            GameUtility.SetActiveSelf(LockItem, false);
            GameUtility.SetActiveSelf(UnlockItem, false);
            GameUtility.SetActiveSelf(ResetItem, false);

            BoxIcon.enabled = true;

            if (showBox.state == 0)
            {
                GameUtility.SetActiveSelf(UnlockItem, true);
                // A ready box hides the sprite image and shows the effect instead; ShowEffect
                // creates the effect only once.
                if (showBox.timeout >= BoxDataMgr.Instance.GetBoxConfig(showBox.typeid).intvl)
                {
                    ShowEffect(BoxIcon.transform, 100);

                    BoxIcon.enabled = false;

                    CDText.text = "点击打开";

                }
                else
                {
                    // Progress text such as 2/4 while timeout is below intvl.
                    CDText.text = string.Format("{0}/{1}",
                        showBox.timeout,
                        BoxDataMgr.Instance.GetBoxConfig(showBox.typeid).intvl);
                }

            }
            else
            {
                // Any state other than 0 drops the effect and shows the reset look.
                ReleaseEffect();

                GameUtility.SetActiveSelf(ResetItem, true);

                CDText.text = "0点刷新";
            }

            // Fill ratio clamped to 1: timeout 2 with intvl 4 gives 0.5, and 6 with intvl 4 gives
            // 1.
            Bar.fillAmount = Mathf.Min((float)showBox.timeout / (float)BoxDataMgr.Instance.GetBoxConfig(showBox.typeid).intvl,1f);

            BoxIcon.SetSprite("unlock");


        }
        else
        {
            // Same locked look as the no-guild case, except BoxIcon.enabled is left as it was.
            showBox = null;

            ReleaseEffect();

            CDText.text = "加入公会";

            GameUtility.SetActiveSelf(LockItem, true);
            GameUtility.SetActiveSelf(UnlockItem, false);
            GameUtility.SetActiveSelf(ResetItem, false);

            BoxIcon.SetSprite("lock");
        }
    }
}
