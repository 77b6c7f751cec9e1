/*
 * Shows the reward popup after a box is opened. It plays the box's effect, fills the item grid 850
 * ms later, and accepts a close only after 2000 ms. Each Show resets the close flag, so any
 * CloseUI call made earlier than that is ignored.
 */
using Engine;
using Game;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBoxGetPanel : BaseUI
{
    private GUIGoodsItem UIGoodsItem;
    private GUIDataGridII ItemList;

    private Effect effect;
    private List<BoxGetData> currentItems;
    private bool isClose = false;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy comp = GetComponent<PropsProxy>();
        UIGoodsItem = comp.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        UIGoodsItem.SetFrame(0);
        UIGoodsItem.SetNum(0);
        UIGoodsItem.SetIcon("");

        ItemList = comp.Get<GUIDataGridII>("ItemList");
        ItemList.tableItemRenderer = typeof(UIBoxGetListItem);
    }

    void OnEnable()
    {
        // The login panel bar event is sent with false while this panel is enabled, and with true
        // again when it is disabled.
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);
    }

    void OnDisable()
    {
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);
    }

    public override void CloseUI(bool playSound = false)
    {
        if (isClose)
        {
            // The effect is released before the base close, so it does not outlive the panel.
            if (effect != null)
            {
                effect.Release();
                effect = null;
            }
            base.CloseUI(playSound);
        }
    }

    public void Show(List<BoxGetData> items, ConfigBoxData config)
    {
        isClose = false;
        currentItems = items;
        // Clearing the grid first keeps the items from a previous open hidden until OnGetEffectEnd
        // fills it.
        ItemList.dataProvider = null;
        TimerManager.get(0).setTimeout(OnGetEffectEnd, 850);
        TimerManager.get(0).setTimeout(OnGetEnd, 2000);
        effect = Singleton<EffectManager>.Instance.PlayUIEffect(config.effect, UIGoodsItem.transform);
    }

    void OnGetEffectEnd(uint time)
    {
        ItemList.dataProvider = currentItems.ToArray();
    }

    void OnGetEnd(uint time) {
        isClose = true;
    }
}
