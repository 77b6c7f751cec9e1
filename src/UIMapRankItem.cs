/*
 * Defines the row data for the map ranking and the component that draws one row, showing rank,
 * name and points, or blanking the row when given null.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItemData
{
    public uint rankID;
    public uint sex;
    public uint carrer;
    public string rankName;
    public string rankPoint;
    public uint role_id;
}

public class UIMapRankItem : MonoBehaviour
{
    public Text mRankID;
    public Text mRankName;
    public Text mRankPoint;
    public Image mRankIcon;

    /// <summary>
    /// Shared by all rows, so the top-one effect plays only when the role ranked first differs from
    /// the last one seen.
    /// </summary>
    public static uint TOP1 = 0;

    private uint lastRankID=0;

    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        mRankID = proxy.Get<Text>("RankID");
        mRankName = proxy.Get<Text>("RankName");
        mRankIcon = proxy.Get<Image>("RankIcon");
        mRankPoint = proxy.Get<Text>("RankPoint");
    }

    public void SetRankItem(RankItemData itemData)
    {
        if (itemData != null)
        {
            // With the icon component enabled, the icon object is shown, and the check below then
            // blanks the number text in favour of it.
            if (mRankIcon.enabled)
            {
                mRankIcon.gameObject.SetActive(true);

                if (itemData.rankID==1 && TOP1!= itemData.role_id)
                {
                    TOP1 = itemData.role_id;
                    Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_TOP1, mRankIcon.transform,1.1f,0f);
                }
            }

            // Checks the icon object's own active flag, which an earlier null call may have
            // cleared, in which case the rank number is written.
            if (mRankIcon.gameObject.activeSelf)
            {
                mRankID.text = string.Empty;
            }
            else
            {
                mRankID.text = itemData.rankID.ToString();
            }

            mRankName.text = itemData.rankName;
            mRankPoint.text = string.Format("{0}", itemData.rankPoint.ToString());//积分
        }
        else ////如果没有输入参数说明这个条目没有被赋值要隐藏。
        {
            mRankID.text = string.Empty;
            mRankName.text = string.Empty;
            mRankPoint.text = string.Empty;
            mRankIcon.gameObject.SetActive(false);
            lastRankID = 0;
        }
    }
}
