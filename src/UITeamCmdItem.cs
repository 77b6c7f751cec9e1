/*
 * Shows a team command message and hides itself cdTime seconds after SetData. It is timed with
 * real time, so changing timeScale does not stall it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamCmdItem : MonoBehaviour
{

    private Text text;

    public float cdTime = 5f;
    private float cdStart = 0;

    protected float cdTimeTick;

    void Awake()
    {
        PropsProxy props = gameObject.GetComponent<PropsProxy>();
        this.text = props.Get<Text>("CmdText");
    }


    public void StartCD()
    {
        cdTimeTick = cdTime;
        cdStart = Time.realtimeSinceStartup;
    }

    public void SetData(string msg, uint id)
    {
        text.text = msg;
        GameUtility.SetActiveSelf(gameObject, true);
        StartCD();
    }

    void Update()
    {
        if (cdTimeTick > 0)
        {
            // Remaining time comes from elapsed real time; e.g. cdTime 5 after 3.2 s leaves 1.8,
            // and at zero the item deactivates.
            cdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
            if (cdTimeTick <= 0)
            {
                cdTimeTick = 0;
                GameUtility.SetActiveSelf(gameObject, false);
            }
        }
    }
}
