/*
 * Counts a button's cooldown down each frame, showing whole seconds left and restoring the
 * original label when it ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUICDButton : MonoBehaviour {

    Button btn;
    Text text;
    string defaultText;
    float cdTime;//秒
    void Awake () {
        btn = GetComponent<Button>();
        text = GetComponentInChildren<Text>();
        defaultText = text.text;
    }
    public bool IsCD() {
        return cdTime > 0;
    }
    public void SetSystemTimeCD(uint time) {
        // The argument is an absolute server time. An end of 1060 with systemTime 1000 gives 60
        // seconds, shown as "60S" while more than 59 remain.
        cdTime = (float) (time - Singleton<Global>.Instance.systemTime);
        if (cdTime < 0) {
            text.text = defaultText;
        }
    }
    // Update is called once per frame
    void Update () {
        if (cdTime > 0) {
            cdTime -= Time.deltaTime;
            if (cdTime > 0) {
                text.text = string.Format ("{0}S" ,Mathf.CeilToInt(cdTime).ToString ());
            }else {
                text.text = defaultText;
            }
        }
    }
}
