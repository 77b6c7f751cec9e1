/*
 * Button with a cooldown: a click runs ClickHandler with data and starts a cdTime cooldown. Update
 * then drains the first child's Image fill from 1 to 0 using real time, and re-enables the button
 * when the cooldown ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class UIButtonCD : MonoBehaviour {
    public Action<object> ClickHandler;

    public float cdTime = 10f;

    public object data;

    float cdStart;
    protected Button mBtn;
    protected Image mCD;
    protected float cdTimeTick;

    void Start() {
        mBtn = GetComponent<Button>();
        mCD = transform.GetChild(0).GetComponent<Image>();
        mCD.fillAmount = 0;
        mBtn.AddListener(OnClickFace);
    }

    public void StartCD() {
        cdTimeTick = cdTime;
        cdStart = Time.realtimeSinceStartup;
        mCD.fillAmount = 1;
        mBtn.enabled = false;
    }

    void OnClickFace() {
        // cdTimeTick starts at 0, so the first click works. Clicks during a cooldown are ignored.
        if (cdTimeTick <= 0) {
            if (ClickHandler != null) {
                ClickHandler(data);
            }
            StartCD();
        }
    }

    void Update() {
        if (cdTimeTick > 0) {
            // Real time ignores timeScale. Example: with cdTime 10 and 4 s elapsed, the tick is 6
            // and the fill is 0.6.
            cdTimeTick = cdTime - (Time.realtimeSinceStartup - cdStart);
            mCD.fillAmount = cdTimeTick / cdTime;
            if (cdTimeTick <= 0) {
                cdTimeTick = 0;
                mCD.fillAmount = 0;
                mBtn.enabled = true;
            }
        }
    }
}
