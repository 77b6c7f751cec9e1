/*
 * Shows a sline set's attribute totals as two parallel text columns, with names on the left and
 * signed values on the right. Show fetches the set and its attribute map from SlineDataMgr and
 * rebuilds both strings from scratch. The set id it last drew is kept, so enabling the object
 * redraws that set.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UISlineInfoItem : MonoBehaviour
{
    // 属性名文本
    private Text AttrNameText;
    // 属性数值文本
    private Text AttrValueText;

    /// <summary>
    /// Zero means nothing has been shown yet, and Show ignores zero, so the first OnEnable leaves
    /// the texts as they are.
    /// </summary>
    private int currentSet = 0;

    void Awake()
    {
        PropsProxy pp = base.GetComponent<PropsProxy>();
        this.AttrNameText = pp.Get<Text>("AttrNameText");
        this.AttrValueText = pp.Get<Text>("AttrValueText");
    }

    private void OnEnable()
    {
        Show(currentSet);
    }

    private void OnDisable()
    {
    }

    public void Show(int set)
    {
        if (set == 0)
        {
            return;
        }
        currentSet = set;
        p_set sSet = Singleton<SlineDataMgr>.Instance.GetSlineSet(set);
        Dictionary<int, AttrValues> attrs = Singleton<SlineDataMgr>.Instance.GetSlineAttr(sSet);
        string nameStr = string.Empty;
        string valueStr = string.Empty;
        foreach (var item in attrs)
        {
            AttrValues attr = item.Value;
            // The attribute name also acts as a format template: when valuecount is 3, valueMiddle
            // fills its placeholder.
            string chinaStr = string.Format("{0}\n", Singleton<Global>.Instance.GetAttrName(item.Key));
            bool isFaction = false;
            bool isPer = false;
            int dif = 0;
            ConditionUtil.GetAttrResult(item.Key, out isFaction, out isPer, out dif);
            if (attr.valuecount == 3)
            {
                chinaStr = string.Format(chinaStr, attr.valueMiddle);
            }
            nameStr += chinaStr;
            if (isPer)
            {
                // Percent values are stored in hundredths: 1200 prints +12%, while 1250 prints
                // +12.5%.
                if (attr.value % 100 == 0)
                {
                    valueStr += string.Format("+{0}%\n", attr.value / 100);
                }
                else
                {
                    valueStr += string.Format("+{0}%\n", ((float)attr.value / 100).ToString("f1"));
                }
            }
            else
            {
                valueStr += string.Format("+{0}\n", attr.value);
            }
        }
        // An empty attribute map produces no names, so a placeholder label is shown and the value
        // column is cleared.
        if (string.IsNullOrEmpty(nameStr))
        {
            this.AttrNameText.text = "暂无属性";
            this.AttrValueText.text = string.Empty;
        }
        else
        {
            this.AttrNameText.text = nameStr;
            this.AttrValueText.text = valueStr;
        }
    }
}
