/*
 * Renders one unlock-condition row for a data grid. The grid assigns a string array to data: its
 * first element picks the icon sprite and the text format, and decides whether the icon is hidden
 * and the text slides left into its place. Awake must run before data is set, because it caches
 * the icon, the text and the two text positions the setter switches between.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseConditionItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage mConditionIcon;

    private Text mConditionText;
    
    private Vector2 mOrgTextPos;

    private Vector2 mHideIconTextPos;
    
    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        mConditionIcon = pp.Get<GUIChangeSpriteImage>("ConditionIcon");
        mConditionText = pp.Get<Text>("ConditionText");
        mOrgTextPos = mConditionText.rectTransform.anchoredPosition;
        mHideIconTextPos = mOrgTextPos;
        // The icon-less position keeps the original y and moves only x to 10, so hidden-icon rows
        // stay on the same baseline.
        mHideIconTextPos.x = 10;
    }

    private string[] _data;
    public object data
    {
        get { return _data; }
        set
        {
            // Expects a string array whose first element parses as an unsigned integer, with a
            // second element for types 3, 14 and 7.
            _data = value as string[];
            uint type = uint.Parse(_data[0]);
            // The icon and the text position are reset before branching, because a recycled row
            // may still carry the hidden-icon layout of its previous data.
            mConditionIcon.enabled = true;
            mConditionText.rectTransform.anchoredPosition = mOrgTextPos;
            if (type == 3)
            {
                mConditionIcon.SetSprite("tex_common_jinbi");
                mConditionText.text = _data[1];
            }
            else if (type == 14)
            {
                mConditionIcon.SetSprite("tex_common_dan");
                mConditionText.text = _data[1];
            }
            else if (type == 7)
            {
                mConditionIcon.SetSprite("tex_xuanjue_juese");
                // For example, ["7", "30"] shows the role sprite with "Lv.30".
                mConditionText.text = string.Format("Lv.{0}",_data[1]);
            }
            else if(type == 102)
            {
                mConditionIcon.enabled = false;
                mConditionText.rectTransform.anchoredPosition = mHideIconTextPos;
                mConditionText.text = "活动解锁";
            }
            else if(type == 103)
            {
                mConditionIcon.enabled = false;
                mConditionText.rectTransform.anchoredPosition = mHideIconTextPos;
                // With the pay UI shown, the text is "首充解锁"; otherwise it falls back to the same
                // "活动解锁" text as type 102.
                if (!ApplicationManager.IsShowPayUI())
                {
                    mConditionText.text = "活动解锁";
                }
                else
                {
                    mConditionText.text = "首充解锁";
                }
            }
            else
            {
                mConditionIcon.enabled = false;
                mConditionText.rectTransform.anchoredPosition = mHideIconTextPos;
                mConditionText.text = string.Empty;
            }
            // Resizes the icon to whatever sprite the chosen branch left on it.
            mConditionIcon.SetNativeSize();
        }
    }

    private void UpdateUI()
    {
    }

    private int _index;
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value) { }
}
