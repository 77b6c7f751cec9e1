/*
 * Controls one loading screen. Awake fetches its parts and picks the background and notices by
 * language, the progress setter fills the bar and the percent text, and SetMapLogo picks the logo
 * and tip by map and player level. Update runs a timed dissolve on the logo material and
 * deactivates the screen at its end, and OnEnable resets that dissolve.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLoading : MonoBehaviour
{
    //加载进度
    public GUIChangeSpriteImage logo;
    public Text TipText;
    public Text progressLabel;
    public Image bar;
    public Image BG;
    public Image BG_en;
    Text warn;
    Text copyright;
    //当前进度
    float mProgress;

    Material dissolveMat;

    float dissolveTime = 0;
    float dissolveTimeTick = 0;
    string mLoadingText;
    private void Awake()
    {
        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        this.progressLabel = proxy.Get<Text>("Text");
        this.bar = proxy.Get<Image>("LoadingBar");
        this.warn = proxy.Get<Text>("Warn");
        this.copyright = proxy.Get<Text>("copyright");
        this.BG = proxy.Get<Image>("BG");
        this.BG_en = proxy.Get<Image>("BG_en");
        logo = proxy.Get<GUIChangeSpriteImage>("Logo");
        // Without a logo there is no dissolve material, and OnEnable then skips its resets.
        if(logo!=null)
            dissolveMat = logo.material;
        Shaders.RefreshShader(dissolveMat);
        this.TipText = proxy.Get<Text>("TipText");
        if(this.warn!=null)
        {
            if (ContextManager.language == SystemLanguage.Chinese.ToString())
            {
                this.warn.enabled = true;
                this.copyright.enabled = true;
                this.BG.gameObject.SetActive(true);
                this.BG_en.gameObject.SetActive(false);
            }
            else
            {
                this.warn.enabled = false;
                this.copyright.enabled = false;
                this.BG.gameObject.SetActive(false);
                this.BG_en.gameObject.SetActive(true);
            }
        }
    }
    // Use this for initialization
    public void OnEnable()
    {

        if (dissolveMat != null)
        {
            dissolveTimeTick = dissolveTime = 0;
            if (dissolveMat != null)
            {
                dissolveMat.SetFloat("_DissolveValue", 0);
            }
            GameUtility.SetActiveSelf(this.bar.gameObject.transform.parent.gameObject, true);
            GameUtility.SetActiveSelf(this.progressLabel.gameObject.transform.parent.gameObject, true);
            GameUtility.SetActiveSelf(this.TipText.gameObject, true);
        }
    }
    public void BeginDissoveHide(float time = 0.5f)
    {
        GameUtility.SetActiveSelf(this.gameObject, false);

    }

    public void Update()
    {
        if (dissolveTime > 0)
        {
            dissolveTimeTick += Time.deltaTime;
            // The dissolve value is elapsed time over total time, clamped to 0..1. With a
            // 0.5-second time it reaches 0.5 after 0.25 seconds, and the screen is deactivated
            // once the full time has passed.
            dissolveMat.SetFloat("_DissolveValue", Mathf.Clamp01(dissolveTimeTick / dissolveTime));
            if (dissolveTimeTick >= this.dissolveTime)
            {
                dissolveTime = dissolveTimeTick = 0;
                GameUtility.SetActiveSelf(this.gameObject, false);
            }
        }
    }

    //显示当前进度
    public float progress
    {
        set
        {
            // Floored at 0.01 but not capped: 0 becomes 0.01, so the text gets 1 and the bar scale
            // is 0.01, while 0.456 shows 45 because the percent is floored.
            mProgress = Mathf.Max(0.01f, value);
            //显示进度文本
            if (this.progressLabel != null)
            {
                // mLoadingText is the format string, so loadingText must be set before the first
                // progress value.
                this.progressLabel.text = string.Format(mLoadingText, Mathf.FloorToInt(mProgress * 100));
            }
            //进度条
            this.bar.rectTransform.localScale = new Vector3(mProgress, 1, 1);
        }
        get
        {
            return mProgress;
        }
    }

    public string loadingText
    {
        set
        {
            mLoadingText = value;
        }

    }

    public void SetMapLogo(uint mapId)
    {
        // A team-fight map takes priority over the level check and returns early. Otherwise a role
        // above level 1 gets the second logo and tip, and no role, or a role at level 1 or below,
        // gets the first.
        if (Global.Instance.IsTeamFightMap(mapId))
        {
            logo.SetSprite("tex_loading2");
            this.TipText.text = LanguageMgr.Get("和队友一起击破对方的所有徽章即可获胜");
            return;
        }
        if (Global.Instance.role!=null&&Global.Instance.role.lv> 1)
        {
            logo.SetSprite("tex_loading3");
            this.TipText.text = LanguageMgr.Get("双击摇杆可以加速奔跑");
        }
        else
        {
            logo.SetSprite("tex_loading");
            this.TipText.text = LanguageMgr.Get("收集能量块让你变得更大更强");
        }
    }
}
