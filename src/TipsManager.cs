/*
 * Queues short notices and plays them one at a time. Tip and TipGoods first find the templates
 * under the UI root, skip any text already waiting, and push the text onto tips and a display
 * object onto tipsQueue. ShowTip then runs only while no notice is playing: it fills the head
 * object and starts a DOTween sequence. That sequence ends in DisposeTipItem, which frees the
 * head, pools plain items and starts the next one, so the two queues must stay paired by position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class TipsManager : SingletonMonoBehaviour<TipsManager>
{
    GameObject tipItem;
    GameObject goodsTipItem;
    string GOODS_TIP_TEXT = "#GOODS_TIP#";

    GUIGoodsItem goodsTipIcon;
    UnityEngine.UI.Text goodsTipText;

    /// <summary>
    /// Display objects in the same order as the texts in tips; element 0 is the notice on screen or
    /// the next to play.
    /// </summary>
    List<GameObject> tipsQueue = new List<GameObject>();

    Queue<string> tips = new Queue<string>();
    Queue<GameObject> pools = new Queue<GameObject>();
    /// <summary>
    /// False while a sequence is running; only DisposeTipItem sets it back to true.
    /// </summary>
    bool tipsCanShow = true;
    float lastShowTime;
    protected override void Awake()
    {
        base.Awake();
    }

    public bool InitTipItem()
    {
        // Once the plain template is found, the lookups below are skipped on later calls.
        if (tipItem != null)
        {
            return true;
        }
        Transform actiText = GameUI.uiRoot.transform.FindChild("TopLayer/Tip");
        if (actiText == null)
        {
            return false;
        }
        Transform tip = actiText.FindChild("TipItem");
        goodsTipItem = actiText.FindChild("TipGoodsItem").gameObject;
        goodsTipIcon = goodsTipItem.AddComponent<GUIGoodsItem>();
        goodsTipText = goodsTipItem.GetComponentInChildren<UnityEngine.UI.Text>();

        if (tip != null)
        {
            tipItem = tip.gameObject;
            return true;
        }
        return false;
    }

    public void Tip(string tip)
    {
        if (!InitTipItem())
        {
            return;
        }
        // Only texts still waiting are compared, so a text already taken off for display can be
        // queued again.
        if (!tips.Contains(tip))
        {
            tips.Enqueue(tip);
            GameObject item = GetTipItem();
            tipsQueue.Add(item);
            ShowTip();
        }
    }

    string goodIcon;
    Queue<string> goodIcons = new Queue<string>();
    public void TipGoods(string goodIcon, string text)
    {
        if (!InitTipItem())
        {
            return;
        }
        // ShowTip takes icons in the order goods notices were queued, so each shows its own icon.
        if (!tips.Contains(text))
        {
            tips.Enqueue(text);
            goodIcons.Enqueue(goodIcon);
            // The one goods template is reused directly instead of coming from the pool.
            tipsQueue.Add(goodsTipItem);
            ShowTip();
        }
    }

    GameObject GetTipItem()
    {
        // Reuses an item that DisposeTipItem has hidden before cloning a new one from the
        // template.
        if (pools.Count > 0)
        {
            return pools.Dequeue();
        }
        else
        {
            GameObject item = GameObject.Instantiate(tipItem) as GameObject;
            // Placed beside the template so it shares the same parent layout and scale.
            item.transform.SetParent(tipItem.transform.parent);
            item.transform.localScale = tipItem.transform.localScale;
            item.SetActive(false);
            return item;
        }
    }

    void ShowTip()
    {
        if (tipsCanShow)
        {
            // The head of tipsQueue pairs with the head of tips, which is dequeued below.
            GameObject tipsItem = tipsQueue[0];
            if (tipsItem == goodsTipItem)
            {
                tipsItem.SetActive(true);
                goodIcon = goodIcons.Dequeue();
                goodsTipIcon.SetIcon(goodIcon);
                goodsTipText.text = tips.Dequeue();
                // Resets the start height because the last tween moved the item upward.
                tipsItem.transform.localPosition = new Vector3(0, 50, 0);
                RePlayTween(tipsItem);

            }
            else
            {
                tipsItem.SetActive(true);
                UnityEngine.UI.Text text = tipsItem.GetComponentInChildren<UnityEngine.UI.Text>();
                text.text = tips.Dequeue();
                tipsItem.transform.localPosition = new Vector3(0, 50, 0);
                RePlayTween(tipsItem);
            }
            tipsCanShow = false;
        }
    }

    // 播放动画
    private void RePlayTween(GameObject item)
    {
        RectTransform rectTrans = item.transform as RectTransform;

        float durtionTime = 0.5f;
        float stayTime = 1.0f;
        // The count includes the item about to play. With three or more entries, each move takes
        // 0.2 s and the pause 0.3 s, so a notice lasts 0.7 s instead of 2 s.
        if (tipsQueue.Count > 2)
        {
            durtionTime = 0.2f;
            stayTime = 0.3f;
        }
        else
        {
            durtionTime = 0.5f;
            stayTime = 1.0f;
        }
        Sequence mySequence = DOTween.Sequence();

        // Both targets come from the starting position, so the second rise ends 40 units above the
        // start, 20 past the first.
        Tween tweenUp = (rectTrans.DOMoveY(rectTrans.position.y + GameUI.ToUICameraUnit(20), durtionTime));
        Tween tweenUp1 = (rectTrans.DOMoveY(rectTrans.position.y + GameUI.ToUICameraUnit(40), durtionTime));
        mySequence.Append(tweenUp);
        CanvasRenderer[] texts = item.GetComponentsInChildren<CanvasRenderer>();
        if (texts != null)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                // Each renderer starts invisible and fades in alongside the first rise.
                texts[i].SetAlpha(0);
                Tween alphaTween = DOTween.ToAlpha(texts[i].GetColor, texts[i].SetColor, 1, durtionTime);
                mySequence.Join(alphaTween);
            }
            mySequence.AppendInterval(stayTime);
            mySequence.Append(tweenUp1);
            for (int i = 0; i < texts.Length; i++)
            {
                // Joined to the second rise, so the fade-out and the upward move run together.
                Tween fadTween = DOTween.ToAlpha(texts[i].GetColor, texts[i].SetColor, 0, durtionTime);
                mySequence.Join(fadTween);
            }
        }
        // Runs after the whole sequence and is the only step that lets the next notice show.
        mySequence.AppendCallback(DisposeTipItem);
    }

    //tip结束
    void DisposeTipItem()
    {
        tipsCanShow = true;
        if (tipsQueue.Count > 0)
        {
            GameObject item = tipsQueue[0];
            tipsQueue.RemoveAt(0);
            // The goods template is kept out of the pool because it is used directly.
            if (item != goodsTipItem)
            {
                pools.Enqueue(item);
            }
            item.SetActive(false);
            if (tips.Count > 0)
            {
                ShowTip();
            }
        }
    }

    /// <summary>
    /// Adds a pooled item and tries to show only when fewer than two entries are queued; it puts no
    /// text into tips.
    /// </summary>
    void showNext()
    {
        if (tipsQueue.Count < 2)
        {
            GameObject item = GetTipItem();
            tipsQueue.Add(item);
            ShowTip();
        }
    }

    void Update()
    {
    }
}
