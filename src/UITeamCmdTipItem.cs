/*
 * Shows who issued a team command: the name in white for the local camp and red otherwise, a
 * career icon, and a command image. The item destroys itself cdTime seconds after SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UITeamCmdTipItem : MonoBehaviour
{

    private GUIChangeSpriteImage Icon;

    private Text NameText;

    private GUIChangeSpriteImage Img;

    public float cdTime = 5f;
    private float cdStart = 0;

    protected float cdTimeTick;

    private static Color friendColor = new Color(1, 1, 1);
    /// <summary>
    /// Channel values divided by 255 give a light red for names from the other camp.
    /// </summary>
    private static Color enemyColor = new Color(242/255f, 103/255f, 103/255f);

    void Awake()
    {
        PropsProxy props = gameObject.GetComponent<PropsProxy>();
        this.Icon = props.Get<GUIChangeSpriteImage>("Icon");
        this.NameText = props.Get<Text>("NameText");
        this.Img = props.Get<GUIChangeSpriteImage>("Img");
    }


    public void StartCD()
    {
        cdTimeTick = cdTime;
        cdStart = Time.realtimeSinceStartup;
    }

    public void SetData(string cmd,p_vmap_role role)
    {
        NameText.text = role.name;
        if (role.camp == Singleton<GameScene>.Instance.camp)
        {
            //我方队伍
            NameText.color = friendColor;
        }
        else
        {
            NameText.color = enemyColor;
        }
        Icon.SetSprite(role.carrer.ToString());
        // Commands 3 and 5 use sprites of the same name and 7 uses god; any other command keeps
        // whatever sprite Img already had.
        switch (cmd)
        {
            case "3":
                Img.SetSprite("3");
                break;
            case "5":
                Img.SetSprite("5");
                break;
            case "7":
                Img.SetSprite("god");
                break;
            default:
                break;
        }
        GameUtility.SetActiveSelf(gameObject, true);
        StartCD();
    }

  
    void Update()
    {
        if (cdTimeTick > 0)
        {
            // Same countdown as the plain command item, but expiry destroys the object, so it
            // cannot be shown again.
            cdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
            if (cdTimeTick <= 0)
            {
                cdTimeTick = 0;
                Destroy(gameObject);
            }
        }
    }
}
