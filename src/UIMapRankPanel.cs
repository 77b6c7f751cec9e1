/*
 * Map ranking view: Awake turns each child of the Container object into a row and keeps the
 * player's own row separately, and the list stays hidden until the first data arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMapRankPanel : MonoBehaviour
{
    public GameObject mItemContainer;

    
    private RectTransform mRankTS;
    private Vector2 mRankBGPos;
    private float itemHeight = 20;
    protected UIMapRankItem mMyRankItem;
    protected Vector2 mMyRankPos;
    /// <summary>
    /// Last non-zero count passed to SetMyRankItemData; a zero count reuses it.
    /// </summary>
    private uint lastCount= 0;
    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        this.mItemContainer = proxy.GetGameObject("Container");
        this.mItemContainer.SetActive(false);
        this.mMyRankItem = proxy.GetGameObject("MyRankItem").AddComponent<UIMapRankItem>();
        UnityEngine.UI.Image mask = proxy.Get<UnityEngine.UI.Image>("BG");
        mRankTS = mask.GetComponent<RectTransform>();

        mRankList = new List<UIMapRankItem>();
        Transform trans = this.mItemContainer.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            mRankList.Add(trans.GetChild(i).gameObject.AddComponent<UIMapRankItem>());
        }
    }

    public void SetMyRankItemData(RankItemData itemData,uint count)
    {
        if(count==0) count =  lastCount;
        lastCount = count;
        mMyRankItem.SetRankItem(itemData);
    }

    protected List<UIMapRankItem> mRankList;
    //设置列表数据
    public void SetRankItemListData(List<RankItemData> listitemData)
    {
        if(!this.mItemContainer.activeSelf)
        {
            this.mItemContainer.SetActive(true);
        }
        
        RankItemData itemData = null;
        int count = listitemData.Count;
        // Walks the rows, not the data, so extra data is ignored and rows without data are cleared
        // with null. Each shown item's rankID is overwritten with its position, so the third item
        // gets 3 whatever the server sent.
        for (int i = 0; i < mRankList.Count; i++)
        {
            itemData = null;
            if (i < count)
            {
                itemData = listitemData[i];
                itemData.rankID =(uint) (i + 1);
            }

            mRankList[i].SetRankItem(itemData); 
        }

    }

 
}
