/*
 * Shows the boxes fetched with 10u as a row of slot images plus one countdown. UpdateUI sorts the
 * list and takes the head box for the countdown and the click. It counts the boxes whose state is
 * 0 and whose timeout has passed and marks that many slots unlocked, each with an open effect.
 * Update refreshes the countdown once a second. Effects are keyed by z offset, so each slot holds
 * at most one, and all of them are released before every redraw and on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Game;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFreeBoxItem : MonoBehaviour, IPointerClickHandler
{
    List<GUIChangeSpriteImage> Boxs;

    Text CDText;

    p_box showBox;
    Dictionary<float, Effect> effects = new Dictionary<float, Effect>();
    private void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        
        CDText = proxy.Get<Text>("CDText");

        Boxs = new List<GUIChangeSpriteImage>();
        GameObject Root = proxy.GetGameObject("Boxs");

        for (int i = 0; i < Root.transform.childCount; i++)
        {
            Boxs.Add(Root.transform.GetChild(i).GetComponent<GUIChangeSpriteImage>());
        }

        // Reversed so that index 0 is the last child under Boxs; unlocked slots fill from that
        // end.
        Boxs.Reverse();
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
        EffectManager.Instance.PlayUIEffect("u002_61", transform, 1.5f, 0);
    }

    void ReleaseEffect()
    {
        foreach (Effect effect in effects.Values)
        {
            if (effect != null)
            {
                effect.Release();
            }
        }

        effects.Clear();
    }

    void ShowEffect(Transform tr,float z)
    {
        Effect effect;

        // The z key also identifies the slot: UpdateUI passes 100 + index, so slot 2 uses 102, and
        // a second call for it reuses the stored effect.
        if(!effects.TryGetValue(z,out effect))
        {
            ConfigBoxData config = BoxDataMgr.Instance.GetBoxConfig(showBox.typeid);

            effect = EffectManager.Instance.PlayUIEffect(config.open_effect, tr, -1, 0);

            effect.SetLoadedCallBack((_effect, bSucceed) =>
            {
                _effect.transform.localPosition = new Vector3(0, 0, z);
            });

            effects[z] = effect;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (showBox != null)
        {
            // An expired head box is opened with 0u; otherwise a tip shows the config intvl
            // formatted by parseTimeToH.
            if (showBox.timeout <= Global.Instance.systemTime)
            {
                BoxController.Instance.RequestBoxOpen(showBox.id, 0u);
            }
            else
            {
                ConfigBoxData config = BoxDataMgr.Instance.GetBoxConfig(showBox.typeid);
                string str = string.Format("每隔{0}可免费获得一个宝箱", TimeFormat.parseTimeToH((uint)config.intvl));
                TipsManager.Instance.Tip(str);
            }
        }
    }

    bool showTime;
    float time;
    void Update()
    {
        if (showBox != null)
        {
            if (showTime)
            {
                time += Time.deltaTime;

                if (time >= 1f)
                {
                    time = 0;
                    if (showBox.timeout <= Global.Instance.systemTime)
                    {
                        CDText.text = "点击打开";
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
    }

    void UpdateUI()
    {
        List<p_box> freeList = BoxDataMgr.Instance.GetBoxList(10u);

        // Released first so slots that are no longer unlocked lose their effect; unlocked ones get
        // a fresh one below.
        ReleaseEffect();

        // With an empty list nothing below runs, so the slots, CDText and showBox keep their
        // previous state.
        if (freeList.Count > 0)
        {
            freeList.Sort(freeboxCompare);
            showBox = freeList[0];

            // Example: three boxes, two of them expired with state 0, give slots 0 and 1 the
            // unlock sprite and an effect, and the rest stay locked.
            uint openCount = GetOpenCount(freeList);

            for (int i = 0; i < Boxs.Count; i++)
            {
                if (i < openCount)
                {
                    Boxs[i].SetSprite("unlock");
                    Boxs[i].enabled = false;

                    ShowEffect(Boxs[i].transform, 100+i);

                }
                else
                {
                    Boxs[i].SetSprite("lock");
                    Boxs[i].enabled = true;
                }
            }

            if (showBox.timeout <= Global.Instance.systemTime)
            {
                CDText.text = "点击打开";
                showTime = false;
            }
            else
            {
                CDText.text = TimeFormat.GetLeftTimeHMS(showBox.timeout);
                showTime = true;
            }
        }
    }

    private uint GetOpenCount(List<p_box> list)
    {
        uint ret = 0u;
        for(int i=0;i<list.Count;i++)
        {
            if (list[i].state == 0 && list[i].timeout <= Global.Instance.systemTime)
            {
                ret++;
            }
        }

        return ret;
    }

    static private int freeboxCompare(p_box boxA, p_box boxB)
    {
        // State ascending, then timeout ascending, so the head is the soonest-ending box of the
        // lowest state; equal boxes return 0.
        int ret = 0;

        if (boxA.state > boxB.state)
        {
            ret = 1;
        }
        else if (boxA.state < boxB.state)
        {
            ret = -1;
        }
        else//第一步状态相同时判断时间
        {
            if (boxA.timeout < boxB.timeout)
            {
                return -1;
            }
            else if (boxA.timeout > boxB.timeout)
            {
                return 1;
            }
        }

        return ret;
    }


}
