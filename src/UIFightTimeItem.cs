/*
 * Draws the match clock. On team fight maps it shows time elapsed since the scene start, every
 * frame. Elsewhere it shows the time left until the scene end, capped at 900 and refreshed once
 * per real second. In the last 60 it plays a warning sound and effect. UIFeedBackItem hides and
 * restores the timeout tip through HideTimeOutTipGO.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIFightTimeItem : MonoBehaviour {

    private bool IsShow = true;
    private float normalTick = 1;

    private Text TimeText;

    private GameObject mTimeOutTip;

    private Animation mTimeOutTipAnim;

    private uint mLastShowEffect;

    private bool isShowEffect = false;

    void Awake()
    {
        PropsProxy petProxy = this.gameObject.GetComponent<PropsProxy>();
        TimeText = petProxy.Get<Text>("TimeText");
        mTimeOutTip = petProxy.GetGameObject("TimeOutTip");
    }

    void OnEnable() 
    {
        
    }

    /// <summary>
    /// true hides the tip and false shows it.
    /// </summary>
    public void HideTimeOutTipGO(bool hide)
    {
        GameUtility.SetActive(this.mTimeOutTip, !hide);
    }

    private void ShowTimeOutEffect()
    {
        this.isShowEffect = true;
        normalTick = 3;
        SoundManager.Instance.PlaySound(SceneConfigMgr.Instance.GetSoundName(8), false, 0, 1);
        EffectManager.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_LAST_1_MINS, this.mTimeOutTip.transform, 5);

    }

    private void FadeInUpdate() { 
    
    }

    private float lastUpdateTime;

    void Update() {
        if (Global.Instance.IsTeamFightMap())
        {
            uint time = (uint)Global.Instance.systemTime - Global.GAME_SCENE.startTime;
            TimeText.text = TimeFormat.parseTimeSeconds(time);
        }
        else
        {
            uint now = (uint)Global.Instance.systemTime;
            // Guarded so a passed end time gives 0 instead of wrapping the unsigned subtraction.
            uint time = Global.GAME_SCENE.endTime > now ? Global.GAME_SCENE.endTime - now : 0;
            if (time > 900)
            {
                time = 900;
            }
            else if (time <= 60)
            {
                // mLastShowEffect starts at 0, so the first pass into the final 60 fires the
                // warning. The 70 gap is longer than that window, so one countdown fires it once.
                if ((uint)Global.Instance.systemTime - mLastShowEffect > 70)
                {
                    mLastShowEffect = (uint)Global.Instance.systemTime;
                    ShowTimeOutEffect();
                }
            }

            // Off team fight maps the text updates at most once per real second, while the warning
            // check still runs every frame.
            if (Time.realtimeSinceStartup - lastUpdateTime >= 1f) {
                lastUpdateTime = Time.realtimeSinceStartup;
                TimeText.text = TimeFormat.parseTimeSeconds(time);
            }
        }
    }
}
