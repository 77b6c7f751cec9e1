/*
 * List item renderer for a team member. Assigning data with a role fills the career icon, the
 * level, and an HP bar whose width is a DOTween horizontal scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;

public class UITeamMemberItem : MonoBehaviour, IDataRenderer
{
    private GUIAltasIcon mIcon;


    private Text mLvText;

    private Image mBar;

    private uint _CurrentHP;

    private uint _MaxHP;

    private p_vmap_role _data;

    private int _index;
    private bool _selected;



    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();
        mIcon = props.GetGameObject("Icon").AddComponent<GUIAltasIcon>();
        mIcon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
        mBar = props.Get<Image>("Bar");
        mLvText = props.Get<Text>("LvText");
    }

    private void UpdateUI()
    {
   
        mIcon.SetIcon(_data.carrer.ToString());
        mLvText.text = _data.lv.ToString();
        SetHP(_data.hp, _data.max_hp, true);
    }
    public void SetHP(uint mCurrentHP, uint mMaxHP,bool tween = true)
    {
        // Skips work when neither value changed; the cache starts at 0/0, so a first call with 0/0
        // does nothing.
        if (_CurrentHP != mCurrentHP || _MaxHP != mMaxHP)
        {
            _CurrentHP = mCurrentHP;
            _MaxHP = mMaxHP;
            // E.g. 300 of 1200 gives scale 0.25; 0 of 0 is NaN and is shown as a full bar.
            float ratio = (float)mCurrentHP / (float)mMaxHP;
            if (float.IsNaN(ratio))
            {
                ratio = 1;
            }
            if (tween)
            {
                mBar.rectTransform.DOScaleX(ratio, 0.1f);
            }
            else
            {
                // A zero-length tween sets the scale without animation.
                mBar.rectTransform.DOScaleX(ratio, 0);
            }

        }
    }

    #region IDataRenderer 成员

    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            // Any value that is not a role becomes null, and the UI is left unchanged.
            _data = value as p_vmap_role;
            
            if (_data != null)
            {
                UpdateUI();
            }
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public void SetSelected(bool value)
    {
        // The value is only stored; nothing here reacts to selection.
        _selected = value;
    }
   

    #endregion

}
