/*
 * Draws one system buff in a data grid. Assigning data looks up the buff's config and keeps the
 * first parsed bonus entry. UpdateUI sets the icon once, and Update rebuilds the tip text every
 * frame so the countdown stays current. Only bonuses whose first field is "3" get the gold icon
 * and a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UISysBuffItem : MonoBehaviour, IDataRenderer
{
    private GUIChangeSpriteImage buffImage;
    private Text tipText;
    private UIButtonPressed pressed;
    void Awake()
    {
        PropsProxy proxy = GetComponent<PropsProxy>();
        buffImage = proxy.Get<GUIChangeSpriteImage>("BuffIcon");
        tipText = proxy.Get<Text>("TipText");
        pressed = this.gameObject.AddComponent<UIButtonPressed>();
    }

    private void UpdateUI()
    {
        //金币buff
        if(bonus != null && bonus[0] == "3")
        {
            buffImage.SetSprite("tex_buff_gold");
        }
    }

    void Update()
    {
        if (bonus != null && bonus[0] == "3")
        {
            // The text shows (bonus[1] + 10000) / 100 using integer division. For bonus[1] = 5000
            // this gives 15000 / 100 = 150%.
            string text = "对战获得+" + (int.Parse(bonus[1]) + 10000)/100 + "%金币\n";
            uint ss;
            // For bound buffs, val is shown as matches remaining. For other buffs, val is an end
            // time: the remainder is clamped to 0 once systemTime reaches it, so the unsigned
            // subtraction cannot wrap around.
            if (configBuff.type == k_buff.KBUFF_BOUND)
            {
                text += "剩余" + _data.val + "局";
            }
            else
            {
                ss = _data.val > Singleton<Global>.Instance.systemTime ? (uint)(_data.val - Singleton<Global>.Instance.systemTime) : 0;
                text += "时间：" + TimeFormat.parseTimeSeconds(ss);
            }
            tipText.text = text;
        }
    }

    private p_buff _data;

    private ConfigBuff configBuff;

    private string[] bonus;

    public object data
    {
        get { return _data; }
        set 
        {
            this._data = value as p_buff;
            configBuff = Singleton<BuffManager>.Instance.GetBuffConfig(_data.id); 
            List<string[]> bonusList = ConditionUtil.ParseCondition(configBuff.bonus);
            // bonus is assigned only when the parse returns a non-empty result, so otherwise it
            // keeps the value from any earlier data.
            if (bonusList != null && bonusList.Count > 0)
            {
                bonus = bonusList[0];
            }
            UpdateUI();
        }
    }

    private int _index;
    public int index { get { return _index; } set { _index = value; } }

    public void SetSelected(bool value)
    {}
}
