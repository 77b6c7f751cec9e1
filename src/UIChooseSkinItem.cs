/*
 * Renders one skin cell in a data grid from a ConfigRoleSkin. It shows either a placeholder or the
 * skin image with a border chosen by group and a badge for groups 1 and 2. UpdateUI is the single
 * redraw path: it runs when data is assigned and whenever the skin list or the carrer setting
 * changes while the cell is enabled. It reapplies the stored selection flag each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseSkinItem : MonoBehaviour, IDataRenderer
{
    GUIIcon showImage;
    GUIChangeSpriteImage bgBorder;
    GUIChangeSpriteImage xiyouItem;
    GameObject xiyouBGItem;
    GameObject qidaiItem;
    GameObject selectedObject;
    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        // A GUIIcon is added to the SkinImage object at runtime so the skin picture can be loaded
        // from an asset bundle URL.
        showImage = pp.Get<Image>("SkinImage").gameObject.AddComponent<GUIIcon>();
        bgBorder = pp.Get<GUIChangeSpriteImage>("BGBorder");
        xiyouItem = pp.Get<GUIChangeSpriteImage>("Xiyou");
        xiyouBGItem = pp.GetGameObject("XiyouBG");
        qidaiItem = pp.GetGameObject("Qidai");
        selectedObject = pp.GetGameObject("selected");

    }

    void OnEnable()
    {
        GameDispatcher.AddEventListener(GameEvent.MYSKIN_LIST_CHANGE, OnMySkinListChange);
        GameDispatcher.AddEventListener(GameEvent.CARRER_SET_UPDATE, OnCarrerSetUpdate);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener(GameEvent.MYSKIN_LIST_CHANGE, OnMySkinListChange);
        GameDispatcher.RemoveEventListener(GameEvent.CARRER_SET_UPDATE, OnCarrerSetUpdate);
    }

    void OnMySkinListChange()
    {
        UpdateUI();
    }

    void OnCarrerSetUpdate()
    {
        UpdateUI();
    }

    private ConfigRoleSkin _data;
    public object data
    {
        get { return _data; }
        set
        {
            _data = value as ConfigRoleSkin;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        // The selection marker is reapplied first so a redraw never drops the highlight the grid
        // set.
        SetSelected(_selected);
        // An empty entry shows the "group0" border and the Qidai placeholder, with no image and no
        // badge.
        if (_data.empty)
        {
            bgBorder.SetSprite("group0");
            GameUtility.SetActiveSelf(showImage.gameObject, false);
            GameUtility.SetActiveSelf(xiyouItem.gameObject, false);
            GameUtility.SetActiveSelf(xiyouBGItem.gameObject, false);
            GameUtility.SetActiveSelf(qidaiItem.gameObject, true);
        }
        else
        {
            // The border sprite name is "group" followed by the group number; for example, group 2
            // gives "group2".
            bgBorder.SetSprite("group" + _data.group);
            GameUtility.SetActiveSelf(qidaiItem.gameObject, false);
            GameUtility.SetActiveSelf(showImage.gameObject, true);
            showImage.Load(AssetBundleURL.GetSkinIcon(_data.show_img));
            if (_data.group == 1)
            {
                xiyouItem.SetSprite("tex_pifu_xy");
                GameUtility.SetActiveSelf(xiyouItem.gameObject, true);
                GameUtility.SetActiveSelf(xiyouBGItem.gameObject, true);
            }
            else if (_data.group == 2)
            {
                xiyouItem.SetSprite("tex_pifu_ss");
                GameUtility.SetActiveSelf(xiyouItem.gameObject, true);
                GameUtility.SetActiveSelf(xiyouBGItem.gameObject, true);
            }
            else
            {
                // Groups other than 1 and 2 get no badge and no badge background.
                GameUtility.SetActiveSelf(xiyouItem.gameObject, false);
                GameUtility.SetActiveSelf(xiyouBGItem.gameObject, false);
            }
        }
    }

    private int _index;
    public int index
    {
        get { return _index; }
        set { _index = value; }
    }
    protected bool _selected = false;
    public void SetSelected(bool value)
    {
        // The flag is stored so that UpdateUI can restore the marker after data or event redraws.
        _selected = value;
        GameUtility.SetActiveSelf(selectedObject, _selected);
    }
}
