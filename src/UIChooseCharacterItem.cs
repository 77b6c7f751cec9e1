/*
 * Renders one career row of the character choice list. Setting data loads the row's normal and
 * selected icons, refreshes its look, and shows the point marker when SceneConfigMgr reports a
 * skin that can be activated. SetSelected switches between the two backgrounds and row heights.
 * While enabled, the row listens for CARRER_SWITCH_UPDATE so the fight-career marker follows
 * switches made elsewhere.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIChooseCharacterItem : MonoBehaviour, IDataRenderer
{
    GUIIcon mBg;
    GUIIcon mSelectedBg;
    Image mFightBg;
    LayoutElement le;
    GameObject point;
    
    ConfigCarrerData _data;
    
    int _index;

    bool _selected;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps hidden rows from receiving switch
        // events.
        GameDispatcher.AddEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("CARRER_SWITCH_UPDATE", OnCarrerSwitchUpdate);
    }

    void OnCarrerSwitchUpdate()
    {
        UpdateUI();
    }

    void Awake()
    {
        // Awake adds the icon components to the named children, so it has to run before data is
        // assigned.
        PropsProxy p = GetComponent<PropsProxy>();
        mBg = p.GetGameObject("Bg").AddComponent<GUIIcon>();
        mSelectedBg = p.GetGameObject("SelectedBg").AddComponent<GUIIcon>();
        mFightBg = p.Get<Image>("FightBg");
        point = p.GetGameObject("Point");
        le = GetComponent<LayoutElement>();
    }

    void UpdateUI()
    {
        // A selected row grows to 134 and shows the selected background; an unselected row is 87
        // high and shows the normal background.
        if (_selected)
        {
            le.minHeight = 134;
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, true);
            GameUtility.SetActiveSelf(mBg.gameObject, false);
        }
        else
        {
            le.minHeight = 87;
            GameUtility.SetActiveSelf(mSelectedBg.gameObject, false);
            GameUtility.SetActiveSelf(mBg.gameObject, true);
        }

        // The fight marker shows only on the row whose career id equals the role's current career.
        GameUtility.SetActiveSelf(mFightBg.gameObject, Singleton<RoleDataMgr>.Instance.IsFightCarrer(_data.id));
    }

    public object data
    {
        get { return _data; }
        set
        {
            _data = value as ConfigCarrerData;

            if (_data != null)
            {
                mBg.Load( AssetBundleURL.GetChooseListIcon(_data.id.ToString()));
                // The selected icon uses the same id with a "_selected" suffix.
                mSelectedBg.Load(AssetBundleURL.GetChooseListIcon(_data.id.ToString() + "_selected"));
                UpdateUI();
                if (Singleton<SceneConfigMgr>.Instance.HasCanActiveSkin((int)_data.id))
                {
                    GameUtility.SetActiveSelf(point, true);
                }
                else
                {
                    GameUtility.SetActiveSelf(point, false);
                }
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
        _selected = value;
        UpdateUI();

        // Selecting a row hides its point marker; deselecting does not bring it back until data is
        // set again.
        if(_selected == true)
        {
            GameUtility.SetActiveSelf(point, false);
        }
    }
}
