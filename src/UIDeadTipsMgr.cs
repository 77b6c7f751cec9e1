/*
 * Shows short text tips in a fixed set of two reused rows stacked 26 units apart. Tip hands each
 * new text to the row that was on top and moves it to the bottom. So the newest tip sits in the
 * lower row and the one before it moves up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDeadTipsMgr : SingletonMonoBehaviour<UIDeadTipsMgr> {
    /// <summary>
    /// Number of rows built once in Awake; Tip indexes the last row with this, so the list must
    /// keep exactly this many items.
    /// </summary>
    private static readonly int ITEM_COUNT = 2;

    private GameObject tipsContainer;

    private GameObject tipsItem;
    private GameObject tipsPool;

    List<DeadTipItem> tipsList = new List<DeadTipItem>();

    private Queue<string> tips = new Queue<string>();

    Vector3 tempScale = new Vector3(1, 1, 1);

    protected override void Awake() {
        base.Awake();
        PropsProxy tPropsProxy = this.gameObject.GetComponent<PropsProxy>();
        tipsItem = tPropsProxy.GetGameObject("TipDeadItem");
        tipsContainer = tPropsProxy.GetGameObject("Container");
        tipsPool = tPropsProxy.GetGameObject("Pool");

        for (int i = 0; i < ITEM_COUNT; i++)
        {
            this.tipsList.Add(this.GetTipItem());
        }

    }


    public void Tip(string tip)
    {
        // A text already waiting in the queue is skipped, though ShowTip dequeues each accepted
        // text straight away.
        if (!this.tips.Contains(tip))
        {
            this.tips.Enqueue(tip);

            // With two rows, reversing swaps them. Rows A,B become B,A and A gets the first tip;
            // the next tip swaps back to A,B and B gets it, placing it under A.
            tipsList.Reverse();
            ShowTip(tipsList[ITEM_COUNT - 1]);

        }
    }

    private void ShowTip(DeadTipItem item)
    {
        item.SetData(tips.Dequeue());
        UpdateListItemPos();
    }

    private void UpdateListItemPos()
    {
        for (int i = 0; i < tipsList.Count; i++)
        {
            // Row i sits at y = -26·i, so index 0 is the top row.
            tipsList[i].rectTransform.anchoredPosition3D = new Vector3(0, i * -26, 0);
        }
    }

    private DeadTipItem GetTipItem()
    {
        // Clones the row template. AddComponent runs DeadTipItem.Awake at once on an active
        // object, which fills its label and rectTransform.
        GameObject go = Instantiate(this.tipsItem) as GameObject;
        DeadTipItem item = go.AddComponent<DeadTipItem>();
        go.transform.SetParent(this.tipsContainer.transform);
        // SetParent keeps world transform by default, which can change the local scale, so the
        // scale is reset to 1.
        go.transform.localScale = this.tempScale;
        return item;
    }
}

class DeadTipItem : MonoBehaviour
{
    static readonly float SHOW_TIME=5;

    public RectTransform rectTransform;

    private Text tiplabel;

    float startTime;

    private void Awake()
    {
        this.tiplabel = this.GetComponentInChildren<Text>();
        this.rectTransform= this.gameObject.transform as RectTransform;
    }
    
    public void SetData(string msg)
    {
        this.tiplabel.text = msg;
    }

    private void Update()
    {
    }
}
