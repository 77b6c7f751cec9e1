/*
 * Shows the head of the boxes fetched with 20u in a single slot with one of four looks: empty,
 * locked (state 1), counting down, or ready with a looping open effect. OnEnable subscribes to the
 * list and flash events and redraws. UpdateUI sorts the list, takes the head box and sets the
 * look, and Update refreshes the countdown once a second. A click requests an open, expands ExItem
 * into a grid of all boxes, or opens the box panel. The single effect field is created in the
 * ready look and released in every other look and on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using System;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFightBoxItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Head box after sorting, or null when the list is empty; the click and timer paths check it
    /// first.
    /// </summary>
    p_box showBox;

    GameObject NullItem;
    GameObject LockItem;
    GameObject UnlockItem;
    GameObject OpenItem;
    GameObject ExItem;

    GUIGoodsItem BoxIcon;
    GUIDataGridII BoxList;

    Text CDText;
    Text BoxNumText;

    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();

        CDText = proxy.Get<Text>("CDText");
        BoxNumText = proxy.Get<Text>("BoxNumText");

        NullItem = proxy.GetGameObject("NullItem");
        LockItem = proxy.GetGameObject("LockItem");
        UnlockItem = proxy.GetGameObject("UnlockItem");
        OpenItem = proxy.GetGameObject("OpenItem");
        ExItem = proxy.GetGameObject("ExItem");

        BoxList = proxy.Get<GUIDataGridII>("BoxList");
        // Grid inside ExItem; each row is a UIFightBoxListItem fed one p_box or null.
        BoxList.tableItemRenderer = typeof(UIFightBoxListItem);

        BoxIcon = proxy.GetGameObject("BoxIcon").AddComponent<GUIGoodsItem>();
        BoxIcon.SetNum(0);
        BoxIcon.SetFrame(0);
    }


    void OnEnable()
    {
        GameDispatcher.AddEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.AddEventListener("SHOW_BOX_FLASH", OnShowBoxFlash);

        UpdateUI();
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("BOX_LIST_UPDATE", OnBoxListUpdate);
        GameDispatcher.RemoveEventListener("SHOW_BOX_FLASH", OnShowBoxFlash);

        ReleaseEffect();
    }

    void OnShowBoxFlash()
    {
        // The returned flash effect is not stored, so ReleaseEffect never touches it.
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
        // Guarded so repeated redraws in the ready look reuse the running effect instead of
        // stacking new ones.
        if (effect == null)
        {
            ConfigBoxData config = BoxDataMgr.Instance.GetBoxConfig(showBox.typeid);

            effect = EffectManager.Instance.PlayUIEffect(config.open_effect, tr, -1, 0);
            // The z offset is applied once the effect reports it has loaded, whatever bSucceed is.
            effect.SetLoadedCallBack((_effect, bSucceed) =>
            {
                _effect.transform.localPosition = new Vector3(0, 0, z);
            });
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A locked head box expands ExItem when there is more than one box. An expired unlocking
        // box is opened at once with 0u. An unexpired one also expands ExItem when there are
        // several boxes. Every other case shows the box panel.
        if (showBox != null)
        {
            if (showBox.state == 1)
            {
                List<p_box> musicList = BoxDataMgr.Instance.GetBoxList(20u);
                if (musicList.Count > 1)
                {
                    OpenExItem();
                    return;
                }
            }
            else
            {
                if (showBox.timeout <= Global.Instance.systemTime)
                {
                    BoxController.Instance.RequestBoxOpen(showBox.id, 0u);
                    return;
                }

                List<p_box> musicList = BoxDataMgr.Instance.GetBoxList(20u);
                if (musicList.Count > 1)
                {
                    OpenExItem();
                    return;
                }
            }

            BoxController.Instance.ShowBoxPanel(showBox);
        }
        else
        {
            TipsManager.Instance.Tip("通过比赛可获得宝箱");
        }
    }

    bool showTime;
    float time;
    void Update()
    {
        if (showBox!= null)
        {
            if (showTime)
            {
                time += Time.deltaTime;

                if (time >= 1f)
                {
                    time = 0;
                    // On expiry UpdateUI redraws the slot into its ready look, which also starts
                    // the open effect.
                    if (showBox.timeout <= Global.Instance.systemTime)
                    {
                        UpdateUI();
                        showTime = false;
                    }
                    else
                    {
                        CDText.text = TimeFormat.GetLeftTimeHMS(showBox.timeout);
                    }
                }

            }
        }
        
    }

    void OnBoxListUpdate()
    {
        UpdateUI();
        UpdateExList();
    }

    void OpenExItem()
    {
        GameUtility.SetActiveSelf(ExItem, true);
        UpdateExList();
    }
    
    void UpdateExList()
    {
        if (BoxList != null)
        {
            List<p_box> musicList = BoxDataMgr.Instance.GetBoxList(20u);
            if (musicList.Count < 3)
            {
                // Pads the grid to three rows with nulls, which the rows draw as empty slots: one
                // box gets two nulls. Longer lists are not padded.
                int addCnt = 3 - musicList.Count;
                for (int i = 0; i < addCnt; i++)
                {
                    musicList.Add(null);
                }
            }
            BoxList.dataProvider = musicList.ToArray();
        }

    }

    void UpdateUI()
    {
        List<p_box> musicList = BoxDataMgr.Instance.GetBoxList(20u);

        // Every look is hidden first so that exactly one is switched back on below.
        GameUtility.SetActiveSelf(NullItem, false);
        GameUtility.SetActiveSelf(LockItem, false);
        GameUtility.SetActiveSelf(UnlockItem, false);
        GameUtility.SetActiveSelf(OpenItem, false);
        GameUtility.SetActiveSelf(BoxIcon.gameObject, true);

        if (musicList.Count > 0)
        {
            // Sorts the fetched list in place and shows its head.
            musicList.Sort(fightboxCompare);
            showBox = musicList[0];
            showTime = false;
            ConfigBoxData config = BoxDataMgr.Instance.GetBoxConfig(showBox.typeid);
            BoxIcon.SetIcon(config.icon);
            if (showBox.state == 1)
            {
                GameUtility.SetActiveSelf(LockItem, true);
                BoxNumText.text = string.Empty;
                ReleaseEffect();
            }
            else
            {
                if (showBox.timeout <= Global.Instance.systemTime)
                {
                    GameUtility.SetActiveSelf(OpenItem, true);
                    // In the ready look the static icon is cleared and the open effect takes its
                    // place.
                    BoxIcon.SetIcon(string.Empty);
                    ShowEffect(BoxIcon.transform, 100);
                }
                else
                {
                    GameUtility.SetActiveSelf(UnlockItem, true);
                    CDText.text = TimeFormat.GetLeftTimeHMS(showBox.timeout);
                    showTime = true;
                    ReleaseEffect();
                }
            }

        }
        else
        {
            GameUtility.SetActiveSelf(NullItem, true);
            GameUtility.SetActiveSelf(BoxIcon.gameObject, false);
            ReleaseEffect();
            showBox = null;
        }
    }

    static private int fightboxCompare(p_box boxA, p_box boxB)
    {
        // State ascending, then id descending: state 0 id 7 comes before state 0 id 5, which comes
        // before any state 1 box. Equal boxes return 0.
        int ret = 0;

        if (boxA.state > boxB.state)
        {
            ret = 1;
        }
        else if (boxA.state < boxB.state)
        {
            ret = -1;
        }
        else
        {
            if (boxA.id < boxB.id)
            {
                return 1;
            }
            else if (boxA.id > boxB.id)
            {
                return -1;
            }
        }
        return ret;
    }



}
