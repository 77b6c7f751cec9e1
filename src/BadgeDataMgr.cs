/*
 * Defines BadgeBatchSellChooseData, the per-goods row state that the choose rows and the sell
 * detail panel share; BadgeDataMgr has empty Start and Update.
 */
using UnityEngine;
using Game;

public class BadgeBatchSellChooseData
{
    public GoodsData goodsData;
    public bool tempSelected;//临时选中状态
    /// <summary>
    /// Committed choice, overwritten from tempSelected only when the detail panel's OK is pressed.
    /// </summary>
    public bool selected;
    /// <summary>
    /// Shown by the choose row as the number that can be sold.
    /// </summary>
    public int cnt;
}

public class BadgeDataMgr : MonoBehaviour {  
 
  void Start () {   
  }
   
  void Update () {
  
  }
}
