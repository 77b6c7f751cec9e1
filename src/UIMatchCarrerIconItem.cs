/*
 * Renders one slot icon in a team match list. A null record shows an empty-slot icon, a record
 * with id 0 shows a generic player icon, and any other record shows the member's head icon.
 * Setting the index picks sprite "1" or "2" for both the player and empty icons. The choice
 * depends on whether the slot falls in the first or second half of the team fight map's maximum
 * role count. The index setter uses icons found in Awake, so Awake must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;


public class UIMatchCarrerIconItem : MonoBehaviour,IDataRenderer
{

    private UIHeadIcon headIcon;
    private GUIChangeSpriteImage PlayerIcon;
    private GUIChangeSpriteImage NullIcon;


    private Game.p_team_mb _data;
    private int _index;
    private bool _selected;


    void Awake()
    {

        PropsProxy proxy = GetComponent<PropsProxy>();
        headIcon = proxy.GetGameObject("Icon").AddComponent<UIHeadIcon>();

        PlayerIcon = proxy.Get<GUIChangeSpriteImage>("PlayerIcon");
        NullIcon = proxy.Get<GUIChangeSpriteImage>("NullIcon");

    }

    void UpdateUI()
    {

        if (_data != null)
        {
            GameUtility.SetActiveSelf(NullIcon.gameObject, false);


            // A record with id 0 gets the generic player icon rather than a head icon.
            if (_data.id == 0)
            {
                GameUtility.SetActiveSelf(headIcon.gameObject, false);
                GameUtility.SetActiveSelf(PlayerIcon.gameObject, true);

            }
            else
            {
                GameUtility.SetActiveSelf(headIcon.gameObject, true);
                GameUtility.SetActiveSelf(PlayerIcon.gameObject, false);
                headIcon.SetHeadIcon(Singleton<Global>.Instance.GetHeadIconUrl(_data.head_url, _data.carrer.ToString()), _data.feature.border);
            }
           



        }
        else
        {
            GameUtility.SetActiveSelf(NullIcon.gameObject, true);
            GameUtility.SetActiveSelf(PlayerIcon.gameObject, false);
            GameUtility.SetActiveSelf(headIcon.gameObject, false);
        }

    }

    #region IDataRenderer

    public object data
    {
        get { return _data; }
        set
        {
            _data = value as Game.p_team_mb;
            UpdateUI();

        }
    }

    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            var mapConfig = Singleton<SceneConfigMgr>.Instance.GetMapConfig((uint)SceneDataManager.TEAM_FIGHT_MAP);
            // The initial 2 is always replaced: by the map's max_role when the config exists,
            // otherwise by 4.
            var maxRole = 2.0f;
            if (mapConfig != null)
            {
                maxRole = mapConfig.max_role;
            }else
            {
                maxRole = 4.0f;
            }
            // With max_role 6, indexes 0 to 2 get sprite "1" and indexes 3 to 5 get "2". The check
            // reads the property, which already holds the new value.
            if (index < maxRole * 0.5f)
            {
                PlayerIcon.SetSprite("1");
                NullIcon.SetSprite("1");
            }
            else
            {
                PlayerIcon.SetSprite("2");
                NullIcon.SetSprite("2");
            }
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }

    #endregion

}
