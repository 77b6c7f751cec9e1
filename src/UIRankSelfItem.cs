/*
 * Shows the local player's own entry from a p_rank_row, using the same element and args layout as
 * UIRankListItem. Unlike the list rows, rank numbers here come from the 1-based row field rather
 * than from a grid index, and row 10000 shows a percentage. Setting data redraws the row; setting
 * index only stores the value.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// 排行列表
/// </summary>
public class UIRankSelfItem : MonoBehaviour
{
    static readonly Color onlineColor = new Color(89 / 255f, 157 / 255f, 187 / 255f);
    static readonly Color offlineColor = new Color(136 / 255f, 136 / 255f, 136 / 255f);

    static readonly Color oneColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0 / 255f);
    static readonly Color twoColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);

    private Text NameText;
    private GUIChangeSpriteImage SexIcon;
    public UIHeadIcon mIcon;
    private Image friendIcon;
    private Text NoteNameText;
    private UIStageSmallItem stageSmallItem;

    private Text IndexText;
    private GUIChangeSpriteImage IndexImg;

    private Image mBg;

    private object _data;
    private int _index;

    void Awake()
    {
        PropsProxy props = GetComponent<PropsProxy>();

        mBg = GetComponent<Image>();
        NameText = props.Get<Text>("NameText");
        NoteNameText = props.Get<Text>("NoteNameText");
        mIcon = props.GetGameObject("Icon").AddComponent<UIHeadIcon>();
        SexIcon = props.Get<GUIChangeSpriteImage>("SexIcon");
        friendIcon = props.Get<Image>("friendIcon");
        IndexText = props.Get<Text>("IndexText");
        IndexImg = props.Get<GUIChangeSpriteImage>("IndexImg");
        stageSmallItem = props.GetGameObject("UIStageSmallItem").AddComponent<UIStageSmallItem>();
    }


    void UpdateUI()
    {
        if (_data is Game.p_rank_row)
        {
            Game.p_rank_row p = _data as Game.p_rank_row;

            // Row 10000 shows args[3] inside a "前…%" label instead of a rank number.
            if (p.row == 10000) //战斗力排行
            {
                GameUtility.SetActiveSelf(IndexImg.gameObject, false);
                IndexText.text = string.Format("前{0}%", p.args[3]);

            }
            else if (p.row > 3)
            {
                GameUtility.SetActiveSelf(IndexImg.gameObject, false);
                IndexText.text = p.row.ToString();
            }
            else
            {
                GameUtility.SetActiveSelf(IndexImg.gameObject, true);
                IndexText.text=string.Empty;
                IndexImg.SetSprite((p.row - 1).ToString());
                IndexImg.SetNativeSize();
            }

            // int.Parse throws if elements[4] or elements[5] is not a number.
            stageSmallItem.SetStage(int.Parse(p.elements[4]), int.Parse(p.elements[5]),false);

            int vip_lv = int.Parse(p.args[0]);

            if (vip_lv > 0)
                NameText.text = HtmlUtil.Color(p.elements[0], HtmlUtil.VIP_COLOR);
            else
                NameText.text = HtmlUtil.Color(p.elements[0], "#599DBB");

            mIcon.SetHeadIcon(Global.Instance.GetHeadIconUrl(p.elements[3], p.elements[1] + ""), int.Parse(p.args[1]));
            NoteNameText.text = "";
            friendIcon.enabled = SocialDataMgr.Instance.IsMutualAttention(p.role_id);
            int sexValue = int.Parse(p.elements[2]);
            if (sexValue == 0)
            {
                SexIcon.enabled = false;
            }
            else if (sexValue == 1)
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_31");
            }
            else
            {
                SexIcon.enabled = true;
                SexIcon.sprite = SexIcon.GetSprite("tex_paihangbang_08");
            }
        }
    }

    #region IDataRenderer implementation
    /// <summary>
    /// A null value only sets the name text to "null"; the other widgets keep what they last
    /// showed.
    /// </summary>
    public object data
    {
        get { return _data; }
        set
        {
            _data = value;
            if (_data != null)
            {
                UpdateUI();
            }
            else
            {
                NameText.text = "null";
            }
        }
    }

    /// <summary>
    /// Stored only; unlike UIRankListItem, setting it changes nothing on screen.
    /// </summary>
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
    }
    #endregion
}
