/*
 * Kill-feed entry shown for cdTime real seconds per message. SetData fills the killer and victim
 * names and career icons and picks the background sprites by feedback type. It shows the entry and
 * hides the fight timer's timeout tip. Update counts the entry down, then hides it and shows the
 * timeout tip again. On team fight maps, names and camp icons are styled by whether each side
 * matches the local camp.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIFeedBackItem : MonoBehaviour {
	public float cdTime = 4;

    static Color friendColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// Reddish tint used for names of units outside the local camp on team fight maps.
    /// </summary>
    static Color enemyColor = new Color(0.9490196f, 0.40392157f, 0.40392157f);

    GUIChangeSpriteImage BG;
    GUIChangeSpriteImage BGText;
    Text KillNameText;
    Text DeadNameText;
    GUIAltasIcon KillIcon;
    GUIAltasIcon DeadIcon;
    GameObject KillCampIcon;
    GameObject DeadCampIcon;

    private float cdStart;
    protected float cdTimeTick;

    void Awake()
    {
        PropsProxy petProxy = this.gameObject.GetComponent<PropsProxy>();
        BG = petProxy.Get<GUIChangeSpriteImage>("BG");
        BGText = petProxy.Get<GUIChangeSpriteImage>("BGText");
        KillNameText = petProxy.Get<Text>("KillNameText");
        DeadNameText = petProxy.Get<Text>("DeadNameText");
        // The career icon components are added at runtime and point at the career icon bundle, so
        // SetIcon takes a career value as its icon name.
        KillIcon = petProxy.GetGameObject("KillIcon").AddComponent<GUIAltasIcon>();
        KillIcon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
        DeadIcon = petProxy.GetGameObject("DeadIcon").AddComponent<GUIAltasIcon>();
        DeadIcon.assetbundleUrl = AssetBundleURL.CARRER_ICON_PATH;
        KillCampIcon = petProxy.GetGameObject("KillCampIcon");
        GameUtility.SetActiveSelf(KillCampIcon, false);
        DeadCampIcon = petProxy.GetGameObject("DeadCampIcon");
        GameUtility.SetActiveSelf(DeadCampIcon, false);
    }
    public void SetData(m_vmap_msg_toc vo)
    {
        UIRoot.Instance.uiGamePanel.mFightTimeItem.HideTimeOutTipGO(true);
		GameUtility.SetActiveSelf(this.gameObject, true);
        // Both background images use the feedback type as the sprite name and are resized to that
        // sprite's native size.
        BG.SetSprite(vo.feedback_type.ToString());
        BG.SetNativeSize();
        BGText.SetSprite(vo.feedback_type.ToString());
        BGText.SetNativeSize();
        KillNameText.text = vo.kill.name;
        DeadNameText.text = vo.dead.name;
        KillIcon.SetIcon(vo.kill.carrer.ToString());
        DeadIcon.SetIcon(vo.dead.carrer.ToString());
        if (Global.Instance.IsTeamFightMap())
        {
            // On team fight maps a camp icon shows only for a side whose camp differs from the
            // local one, and that side's name uses the enemy color.
            GameUtility.SetActiveSelf(KillCampIcon, vo.kill.camp != Global.GAME_SCENE.camp);
            GameUtility.SetActiveSelf(DeadCampIcon, vo.dead.camp != Global.GAME_SCENE.camp);
            KillNameText.color = vo.kill.camp == Global.GAME_SCENE.camp ? friendColor : enemyColor;
            DeadNameText.color = vo.dead.camp == Global.GAME_SCENE.camp ? friendColor : enemyColor;
        }
        else
        {
            // Outside team fights, camp markers are hidden and both names use the friend color,
            // resetting what an earlier team-fight message set.
            GameUtility.SetActiveSelf(KillCampIcon, false);
            GameUtility.SetActiveSelf(DeadCampIcon, false);
            KillNameText.color = friendColor;
            DeadNameText.color = friendColor;
        }
        this.StartCD();
    }
    /// <summary>
    /// Restarting the countdown on each SetData gives a new message the full cdTime; with the
    /// default 4, the entry hides about 4 real seconds later.
    /// </summary>
    public void StartCD()
    {
        cdTimeTick = cdTime;
        cdStart = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        if (cdTimeTick > 0)
        {
            cdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
            if (cdTimeTick <= 0)
            {
                cdTimeTick = 0;
                // Hides the entry and gives the timeout tip back to the fight timer, undoing what
                // SetData did.
                GameUtility.SetActiveSelf(this.gameObject, false);
                UIRoot.Instance.uiGamePanel.mFightTimeItem.HideTimeOutTipGO(false);
            }
        }
    }
}
