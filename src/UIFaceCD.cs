/*
 * Puts a face (emote) button on cooldown after it sends. A click is honoured only when no cooldown
 * is running. Update shrinks the first child's fill image from 1 to 0 over cdTime real seconds,
 * then re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFaceCD : MonoBehaviour
{
	public float cdTime = 10;
    public string faceName;

    private float cdStart;
	protected Button faceBtn;
	protected Image faceCD;

	protected float cdTimeTick;
	// Use this for initialization
	void Start () 
	{
		faceBtn = this.GetComponent<Button>();
		faceCD = this.transform.GetChild(0).GetComponent<Image>();
		faceCD.fillAmount = 0;
		faceBtn.AddListener(OnClickFace);
	}

	void OnClickFace()
	{
		if(cdTimeTick <= 0)
		{
            ChatController.Instance.SendFace(faceName);
			cdTimeTick = cdTime;
            cdStart = Time.realtimeSinceStartup;
            faceCD.fillAmount = 1f;
			faceBtn.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () 
	{
        if (cdTimeTick > 0)
        {
			// Real time since the click, not frame deltas, so time scale has no effect; with
			// cdTime 10 and 4 s elapsed, 6 remain and the fill is 0.6.
			cdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
			faceCD.fillAmount = cdTimeTick / cdTime;
            // Snaps to zero so the fill and tick never go negative before the button is
            // re-enabled.
            if (cdTimeTick <= 0)
            {
				cdTimeTick = 0;
				faceCD.fillAmount = 0;
                faceBtn.enabled = true;
            }
        }
	}
}
