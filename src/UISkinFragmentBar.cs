/*
 * Shows the counts of normal and rare skin fragments from the pack data, refreshing whenever
 * PACK_LIST_UPDATE fires while the bar is enabled. Both add buttons show the same hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISkinFragmentBar : MonoBehaviour
{
    private Text mNormalFragText;


    private Text mRareFragText;


    private Text mEpicFragText;


    void Awake()
    {
        PropsProxy props = gameObject.GetComponent<PropsProxy>();
        mNormalFragText = props.Get<Text>("NormalFragment");
       
        mRareFragText = props.Get<Text>("RareFragmentText");

        Button addNormalsBtn = props.Get<Button>("AddNormalFragment");
        // Each button is optional; a missing one is simply not wired.
        if (addNormalsBtn != null)
        {
            addNormalsBtn.AddListener(OnAddFragmentTipHandler);
        }

        Button addRAreBtn = props.Get<Button>("AddRareFrament");
        if(addRAreBtn != null)
        {
            addRAreBtn.AddListener(OnAddFragmentTipHandler);
        }
    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", OnSkinFragmentChange);
        // Refreshes at once, because the counts may have changed while the bar was disabled and no
        // event was received then.
        OnSkinFragmentChange();
        
    }

    void OnDisable()
    {
        // Unsubscribing here pairs with OnEnable, so listeners do not pile up across enable
        // cycles.
        GameDispatcher.RemoveEventListener("PACK_LIST_UPDATE", OnSkinFragmentChange);
    }

    /// <summary>
    /// 添加皮肤碎片提示
    /// </summary>
    private void OnAddFragmentTipHandler()
    {
        TipsManager.Instance.Tip("开箱子可获得碎片");
    }

    void OnSkinFragmentChange()
    {
        if (mNormalFragText != null)
        {
            mNormalFragText.text = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(GoodsDataMgr.SKIN_FRAG_ORDINARY).ToString();
        }
        if (mRareFragText != null)
        {
            mRareFragText.text = Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(GoodsDataMgr.SKIN_FRAG_RARE).ToString();
        }
    }
}
