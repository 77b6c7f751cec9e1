/*
 * A quantity picker popup: minus, plus and max buttons and a text field keep num within 1..max. OK
 * passes the data given to Show and num to the handler, then closes the panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UINumChoosePanel : BaseUI
{
    private Text TitleText;
    private Button SubBtn;
    private Button AddBtn;
    private Button MaxBtn;
    private InputField InputField;
    private Button OKBtn;
    private Text OKBtnText;
    public Action<object, int> OKBtnHandler;
    protected System.Object data;
    public Int32 max = 1;
    public Int32 num = 1;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy ui = GetComponent<PropsProxy>();
        TitleText = ui.Get<Text>("Title");
        SubBtn = ui.Get<Button>("SubBtn");
        AddBtn = ui.Get<Button>("AddBtn");
        MaxBtn = ui.Get<Button>("MaxBtn");
        OKBtn = ui.Get<Button>("OKBtn");
        OKBtnText = OKBtn.gameObject.GetComponentInChildren<Text>();
        InputField = ui.Get<InputField>("InputField");
        InputField.onValueChanged.AddListener(OnInputChanged);
        SubBtn.AddListener(OnSubBtnClick);
        AddBtn.AddListener(OnAddBtnClick);
        MaxBtn.AddListener(OnMaxBtnClick);
        OKBtn.AddListener(OnOkBtnClick);
    }

    /// <summary>
    /// Stops at 1.
    /// </summary>
    void OnSubBtnClick()
    {
        num--;
        num = Mathf.Max(num, 1);
        InputField.text = num.ToString();
    }

    /// <summary>
    /// Stops at max.
    /// </summary>
    void OnAddBtnClick()
    {
        num++;
        num = Mathf.Min(num, max);
        InputField.text = num.ToString();
    }

    void OnMaxBtnClick()
    {
        num = max;
        InputField.text = num.ToString();
    }

    /// <summary>
    /// Text that does not parse counts as 1, and the result is clamped to [1, max]. For example,
    /// "abc" gives 1, and "50" with max 20 gives 20. The text written back is already in range, so
    /// a repeated pass yields the same value.
    /// </summary>
    void OnInputChanged(string msg)
    {
        Int32 temp = 1;
        try
        {
            temp = Int32.Parse(InputField.text);
        }
        catch (Exception)
        {
        }
        num = Mathf.Clamp(temp, 1, max);
        InputField.text = num.ToString();
    }

    void OnOkBtnClick()
    {
        if (OKBtnHandler != null)
        {
            // The handler receives the object passed to Show together with the chosen count.
            OKBtnHandler(data, num);
        }
        CloseUI();
    }

    public void Show(uint max, Action<object, int> handler, System.Object data = null, Int32 num = 1, string title = "请选择使用数量", string btnLable = "确定")
    {
        TitleText.text = title;
        OKBtnText.text = btnLable;
        // The uint max is cast to int for the clamping in this class.
        this.max = (int)max;
        this.data = data;
        OKBtnHandler = handler;
        this.num = num;
        InputField.text = num.ToString();
    }
}
