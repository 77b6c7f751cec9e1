/*
 * A popup that lists go-to actions parsed from a command string in a UIGotoItem table.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UIGotoPanel : BaseUI
{
    private GUIDataTable GotoList;

    private void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy propsProxy = this.GetComponent<PropsProxy>();
        GotoList = (GUIDataTable)propsProxy.Get<GUIDataTable>("GotoList");
        GotoList.tableItemRenderer = typeof(UIGotoItem);
    }

    public void Show(string cmd)
    {
        // A null or empty command leaves the table showing whatever it had before. Otherwise each
        // parsed entry becomes one row.
        if (!string.IsNullOrEmpty(cmd))
        {
            List<string[]> actions = ConditionUtil.ParseCondition(cmd);
            GotoList.dataProvider = actions.ToArray();
        }
    }


}
