/*
 * Drives one character's overhead display: an HP bar scaled by current over max HP, a shield
 * overlay, segment marks every 640 HP, level, name, rank and ally icons, and a timed emote. For
 * the main role it also clones an energy bar with marks every 200. Awake binds the child widgets
 * by name through proxy. SetHP must run before SetShield, because the shield maths reads the
 * cached HP. The cached HP and AP values also detect changes, and Reset and Release zero them so
 * the next update always applies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

// 角色HUD文本
public class RoleHUDText : BaseHUDText
{
    public static Color red = new Color(246f / 255f, 117f / 255f, 117f / 255f, 1f);//f67575
    public static Color vipColor = new Color(1f, 227f / 255f, 0f, 1f);//ffe300

    protected GUIChangeSpriteImage bar;
    protected GUIChangeSpriteImage apBar;
    protected GameObject lvBgGO;
    protected Text lvText;
    protected GUIChangeSpriteImage faceImage;
    protected GUIChangeSpriteImage rankIcon;
    protected Image AllyIcon;
    //Shield Bar
    protected Image ShieldBar;
    /// <summary>
    /// Handle of the pending hide-emote timer; 0 means no timer is running.
    /// </summary>
    protected int hideFaceTimeID = 0;

    /// <summary>
    /// Template found by name in Awake; only clones of it are parented and positioned here.
    /// </summary>
    protected GameObject apBarGO;
    /// <summary>
    /// Clone made by CreateAPBar; null whenever the energy bar is not shown.
    /// </summary>
    protected GameObject apBarGo;
    protected GameObject linksGo;
    protected System.Collections.Generic.List<RectTransform> links;
    protected System.Collections.Generic.List<RectTransform> apLinks;

    public CombatUnit owner;

    /// <summary>
    /// Last values passed to SetHP and SetAP, compared on each call to skip unchanged updates, and
    /// read by SetShield.
    /// </summary>
    private uint _CurrentHP;
    private uint _MaxHP;
    private uint _CurrentAP;
    private uint _MaxAP;

    protected override void Awake()
    {
        base.Awake();
        
        bar = proxy.Get<GUIChangeSpriteImage>("Bar");
        faceImage = proxy.Get<GUIChangeSpriteImage>("Face");
        rankIcon = proxy.Get<GUIChangeSpriteImage>("RankIcon");
        AllyIcon = proxy.Get<Image>("AllyIcon");
        ShieldBar = proxy.Get<Image>("ShieldBar");
        // Runs before links is filled, so the null guard in SetHPMax skips the marks here and only
        // the shield gets hidden.
        SetShield(0);
        faceImage.enabled = false;

        apBarGO = proxy.GetGameObject("APBar");
        lvBgGO = proxy.GetGameObject("LvBG");
        lvText = proxy.Get<Text>("LvText");

        linksGo = proxy.GetGameObject("Links");

        // HP segment marks in child order; mark i is placed at the (i+1)th 640-HP boundary.
        links = new System.Collections.Generic.List<RectTransform>();
        var count = linksGo.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            links.Add(linksGo.transform.GetChild(i) as RectTransform);
        }
    }

    protected void CreateAPBar()
    {
        apBarGo = GameObject.Instantiate(apBarGO) as GameObject;
        apBarGo.transform.SetParent(this.transform);

        apLinks = new List<RectTransform>();
        // linksGo now points to the clone's own Links child; the HP marks keep using the list
        // built in Awake.
        linksGo = apBarGo.transform.FindChild("Links").gameObject;
        var count = linksGo.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            apLinks.Add(linksGo.transform.GetChild(i) as RectTransform);
        }

        apBarGo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -3, 0);
        // SetParent keeps the clone's world scale by default, so the local scale is reset after
        // parenting.
        apBarGo.transform.localScale = Vector3.one;
        apBar = apBarGo.transform.FindChild("Bar").GetComponent<GUIChangeSpriteImage>();

        // The local role's career picks the energy bar colour; ap_mode values other than 1 to 3
        // keep the template's sprite.
        int apMode = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig(Singleton<Global>.Instance.role.carrer).ap_mode;
        if (apMode == 1)
        {
            apBar.SetSprite("tex_zhandou_lanse");
        }
        else if (apMode == 2)
        {
            apBar.SetSprite("tex_zhandou_huang");
        }
        else if (apMode == 3)
        {
            apBar.SetSprite("tex_zhandou_chengse");
        }
    }

    /// <summary>
    /// Shows value as an overlay on the HP bar. When current HP plus shield exceeds max HP, the
    /// bar's total is stretched to that sum so both fit, and the segment marks are recomputed for
    /// it.
    /// </summary>
    public void SetShield(double value)
    {
        if(value > 0) 
        {
            GameUtility.SetActiveSelf(ShieldBar.gameObject, true);

            // Example: HP 800/1000 with shield 400 gives max 1200, size 1/3 and x = 82 × 2/3 ≈
            // 54.7, so the overlay sits flush at the right end and the marks spread over 1200.
            if (_CurrentHP + value > _MaxHP)
            {
                uint max = (uint)((double)_CurrentHP + value);
                float size = (float)value/(float)max;
                float x = 82 * (1 - size);
                
                ShieldBar.rectTransform.DOScaleX(size, 0); 
                // x is measured along an 82-unit span from its left end and shifted by 41, half
                // the span.
                ShieldBar.rectTransform.localPosition = new Vector3(x - 41, 4.5f, 0);

                SetHPMax(max);
            }
            else
            {
                // The shield fits under max HP, so it starts where current HP ends. For example,
                // HP 500/1000 with shield 200 gives size 0.2 starting at x = 41.
                float size = (float)value/(float)this._MaxHP;
                float x = 82 * ((float)this._CurrentHP/(float)this._MaxHP);

                ShieldBar.rectTransform.DOScaleX(size, 0); 
                ShieldBar.rectTransform.localPosition = new Vector3(x - 41,4.5f, 0);
                SetHPMax(this._MaxHP);
            }
        }
        else
        {
            // A zero or negative shield hides the overlay and restores marks for the real max HP.
            GameUtility.SetActiveSelf((ShieldBar.gameObject), false);
            SetHPMax(this._MaxHP);
        }
    }

    /// <summary>
    /// Needs ceil(hp/640) segments, so it places that count minus one dividers, each at
    /// (i+1)·640/hp of the 82-unit width. Example: hp 2000 gives 4 segments and marks at x ≈ 26.2
    /// and 52.5; the third, at 78.7, passes the 77.5 limit and is hidden.
    /// Unused marks are hidden, and hp 0 hides them all.
    /// </summary>
    public void SetHPMax(uint hp)
    {
        if (links != null)
        {
            float count = Mathf.Ceil((float)hp / 640f);

            for (int i = 0; i < links.Count; ++i)
            {
                if (i < count - 1)
                {
                    float x = (i + 1) * 640f / (float)hp * 82;
                    if (x > 77.5f)
                    {
                        GameUtility.SetActiveSelf(links[i].gameObject, false);
                        continue;
                    }

                    GameUtility.SetActiveSelf(links[i].gameObject, true);
                    links[i].localPosition = new Vector3(x, 4.5f, 0);

                }
                else
                {
                    GameUtility.SetActiveSelf(links[i].gameObject, false);
                }

            }
        }
    }

    /// <summary>
    /// Uses the same scheme in 200-AP steps for the energy bar: ap 1000 gives 5 segments and marks
    /// 0 to 3 at x = 16.4, 32.8, 49.2 and 65.6. Marks beyond the computed count keep their state
    /// until ResetLink hides them. Relies on apLinks, which exists only after CreateAPBar.
    /// </summary>
    public void SetAPMax(uint ap)
    {
        float apCount = Mathf.Ceil((float)ap / 200f);

        for (int i = 1; i < apCount; ++i)
        {
            if (i <= apLinks.Count)
            {
                float x = i * 200f / (float)ap * 82;
                if (x > 77.5f)
                {
                    GameUtility.SetActiveSelf(apLinks[i - 1].gameObject, false);
                    continue;
                }
                GameUtility.SetActiveSelf(apLinks[i - 1].gameObject, true);
                apLinks[i - 1].localPosition = new Vector3(x, 4.5f, 0);
            }
        }
    }

    // 设置队伍颜色
	public void SetTeamColor(int camp, uint ally = 0)
	{
        // A nonzero camp gives a blue bar and white name for the local scene camp, and a red bar
        // and red name otherwise. Camp 0 falls back to ownership: blue only if the owner is the
        // main role or ally equals the local role id, and names stay white.
        if (camp != 0)
        {
            // 设置己方队伍血条
            if (camp == (int)Singleton<GameScene>.Instance.camp)
            {
                this.bar.SetSprite("blue");
                this.m_Text.color = Color.white;
            }
            else
            {
                this.bar.SetSprite("red");
                this.m_Text.color = red;
            }
        }
        else if (camp == 0)
        {
            //主角队友
            if (owner != null && (owner.isMainRole || ally == Singleton<Global>.Instance.role.id))
            {
                this.bar.SetSprite("blue");
                this.m_Text.color = Color.white;
            }
            else
            {
                this.bar.SetSprite("red");
                this.m_Text.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Creates the energy bar once for the main role, or destroys it and drops every reference,
    /// which makes SetAP return early and ResetLink skip the AP marks.
    /// </summary>
    public void CheckMainRole( bool flag)
    {
        if(flag)
        {
            if(apBarGo == null)
            {
                CreateAPBar();
            }
        }
        else
        {
            if(apBarGo != null)
            {
                GameUtility.Destroy(apBarGo);
                apLinks = null;
                apBarGo = null;
                apBar = null;
            }
        }
    }

    public void CheckLv(bool flag)
    {
        lvBgGO.SetActive(flag);
        lvText.gameObject.SetActive(flag);
    }

    public void SetLv(int lv)
    {
        lvText.text = lv.ToString();
    }

    /// <summary>
    /// Rewrites the label only when the text differs. On maps of group 4, owners with an id below
    /// 1000 get a yellow suffix, so later calls with the plain name always differ from the stored
    /// text and rewrite it.
    /// </summary>
    public void SetName(string text)
    {
        if (this.m_Text.text != text)
        {
            if (Singleton<GameScene>.Instance.mapData.group == 4)
            {
                if (this.owner != null && this.owner.id < 1000)
                {
                    this.m_Text.text = text + HtmlUtil.Color("（电脑）", HtmlUtil.YELLOW);
                }
                else
                {
                    this.m_Text.text = text;
                }
            }
            else
            {
                this.m_Text.text = text;
            }
        }
    }

    /// <summary>
    /// Zero hides the ally icon. Otherwise the icon sits left of the centred name, half the name's
    /// preferred width out, and further left by the rank icon's width plus 6 when that icon is
    /// visible.
    /// </summary>
    public void ShowAllyIcon(uint value)
    {
        if (value == 0)
        {
            AllyIcon.enabled = false;
        }
        else
        {
            AllyIcon.enabled = true;
            if(rankIcon.enabled)
                AllyIcon.GetComponent<RectTransform>().anchoredPosition = new Vector3(-6 - rankIcon.rectTransform.sizeDelta.x - this.m_Text.preferredWidth * 0.5f, 3);
            else
                AllyIcon.GetComponent<RectTransform>().anchoredPosition = new Vector3(-3 - this.m_Text.preferredWidth * 0.5f, 3);
        }
    }

    /// <summary>
    /// -1 hides the rank icon. Other values select the sprite named by the number and place it just
    /// left of the name. The main role's effect plays only when the rank changes or the icon was
    /// hidden. The ally icon is then repositioned, because its slot depends on whether the rank
    /// icon shows.
    /// </summary>
    public void SetRankIcon(int value)
    {
        if (value != -1)
        {
            bool isNeedTips = false;
            if (this.rankIcon.spriteName != value.ToString() || !this.rankIcon.enabled)
            {
                isNeedTips = true;
            }
            this.rankIcon.SetSprite(value.ToString());
            this.rankIcon.enabled = true;
            this.rankIcon.SetNativeSize();
            this.rankIcon.GetComponent<RectTransform>().anchoredPosition = new Vector3(-3 - this.m_Text.preferredWidth * 0.5f, 3);
            if (this.owner != null && this.owner.isMainRole)
            {
                if (isNeedTips)
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_TOP1, this.rankIcon.transform, 1.1f, 0);
                }
            }
        }
        else
        {
            this.rankIcon.enabled = false;
        }
        if (this.rankIcon.enabled)
        {
            AllyIcon.GetComponent<RectTransform>().anchoredPosition = new Vector3(-6 - this.rankIcon.rectTransform.sizeDelta.x - this.m_Text.preferredWidth * 0.5f, 3);
        }
        else
            AllyIcon.GetComponent<RectTransform>().anchoredPosition = new Vector3(-3 - this.m_Text.preferredWidth * 0.5f, 3);
    }

    /// <summary>
    /// Cancels any pending hide, so a new emote gets a fresh 3000 timeout instead of vanishing with
    /// the old timer.
    /// </summary>
    public void ShowFace(string faceName)
    {
        if (hideFaceTimeID > 0)
        {
            Engine.TimerManager.get(0).clearTimer(hideFaceTimeID);
        }
        faceImage.sprite = faceImage.GetSprite(faceName);
        faceImage.enabled = true;
        faceImage.SetNativeSize();
        
        hideFaceTimeID = Engine.TimerManager.get(0).setTimeout(HideFace,3000);
    }

    protected void HideFace(uint id)
    {
        // Clearing the handle stops the next ShowFace from clearing a timer that has already
        // fired.
        hideFaceTimeID = 0;
        faceImage.enabled = false;
    }

    //mCurrentHP 当前HP
    //MaxHP 最大HP
    public void SetHP( uint mCurrentHP,  uint mMaxHP, bool tween = true)
    {
        // Skips the work when nothing changed. 0/0 yields NaN, which is shown as a full bar. Only
        // the tweened path ends in OnHpChangeComplete, which hides the display when the bar
        // reaches zero; the instant path never hides it.
        if (_CurrentHP != mCurrentHP || _MaxHP != mMaxHP)
        {
            _CurrentHP = mCurrentHP;
            _MaxHP = mMaxHP;
            float size = (float)mCurrentHP / (float)mMaxHP; 
            if(float.IsNaN(size))
            {
                size = 1;
            }
            if (tween)
            {
                var tweener = bar.rectTransform.DOScaleX(size, 0.1f);
                tweener.OnComplete(OnHpChangeComplete);
            }
            else
            {
                bar.rectTransform.DOScaleX(size, 0);
            }
        }
    }

    public void SetAP(uint mCurrentAP, uint mMaxAP, bool tween = true)
    {
        if (_CurrentAP != mCurrentAP || _MaxAP != mMaxAP)
        {
            uint oldAP = _CurrentAP;
            _CurrentAP = mCurrentAP;
            _MaxAP = mMaxAP;
            // The cache is updated before this check, so calls made while no bar exists still
            // change what later calls compare against.
            if (apBar == null)
                return;
            float size = (float)mCurrentAP / (float)mMaxAP;
            if (float.IsNaN(size))
            {
                size = 1;
            }
            apBar.fillAmount = size;
         
            if(this.owner != null && this.owner.isMainRole )
            {
                // A jump from 0 straight to full plays no effect.
                if (oldAP == 0 && _CurrentAP == mMaxAP)
                {
                    return;
                }
                else if (size <= 0)
                {
                    Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_ENERGY_EMPTY, apBarGo.transform, 1, 0);
                }
                else
                {
                    // Effects fire per 20-AP cell gained. Going from 35 to 42 moves from cell 1 to
                    // cell 2 and plays one effect at x = -40 + 2·20 = 0. The cell is capped at 4,
                    // so the effect never goes past x = 40.
                    uint oldVCell = oldAP / 20;
                    uint cell = _CurrentAP / 20;
                    if (cell > oldVCell)
                    {
                        Effect e = Singleton<EffectManager>.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_ENERGY_FULL_CELL, apBarGo.transform, 1, 0);
                        cell = (uint)Mathf.Min(4.0f, cell);

                        e.position = new Vector3(-40 + cell * 20, 0, 0);
                    }
                }
            }
        }
    }

    private void OnHpChangeComplete()
    {
        if (bar.rectTransform.localScale.x <= 0)
        {
            Hide();
        }
    }

    /// <summary>
    /// Zeroes the caches so the next SetHP and SetAP apply. Resets colours with camp 0 while
    /// keeping owner, then hides the ally and rank icons and all marks.
    /// </summary>
    public override void Reset()
    {
        _CurrentHP = 0;
        _MaxHP = 0;
        _CurrentAP = 0;
        _MaxAP = 0;
        this.SetTeamColor(0);
        ShowAllyIcon(0);
        this.rankIcon.enabled = false;
        ResetLink();
        base.Reset();
    }

    /// <summary>
    /// Like Reset, but clears owner first, so SetTeamColor(0) falls to the red bar, and it leaves
    /// the rank icon as it is.
    /// </summary>
    public override void Release()
    {
        _CurrentHP = 0;
        _MaxHP = 0;
        _CurrentAP = 0;
        _MaxAP = 0;
        owner = null;
        this.SetTeamColor(0);
        ShowAllyIcon(0);
        ResetLink();
        base.Release();
        
    }

    /// <summary>
    /// Hides every mark; AP marks are hidden only when the energy bar exists.
    /// </summary>
    void ResetLink()
    {
        for (int i = 0; i < links.Count; ++i)
        {
            GameUtility.SetActiveSelf(links[i].gameObject, false);
        }

        if (apLinks != null)
        {
            for (int i = 0; i < apLinks.Count; ++i)
            {
                GameUtility.SetActiveSelf(apLinks[i].gameObject, false);
            }
        }
    }
}
