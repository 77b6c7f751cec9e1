/*
 * Lists fight achievements for a battle role. Show keeps the kill-score entries that have a
 * positive count and a shareable fight message, reduces them to one entry per message type, and
 * hands the resulting keys to a scroll table rendered by UIFightAchievementItem. Closing the panel
 * also asks the map fight controller to show the settlement panel.
 */
#region

using Game;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using System.Collections.Generic;

#endregion

public class UIFightAchievementPanel : BaseUI
{
    private GUIDataTable ScrollView;
    
    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        var proxy = this.GetComponent<PropsProxy>();
        ScrollView = proxy.Get<GUIDataTable>("ScrollView");
        ScrollView.tableItemRenderer = typeof(UIFightAchievementItem);


    }

    public void Show(p_vmap_battle_role vo)
    {
        Dictionary<byte, byte>.Enumerator iter = vo.kill_score.GetEnumerator();
        var targetList = new List<object>();
        ConfigFightMsg fightMsg;
        // Maps each message type to the highest message id kept so far for it.
        var typeList = new Dictionary<int,int>();

        while (iter.MoveNext())
        {
            var data = iter.Current;
            if (data.Value > 0)
            {
                fightMsg = Singleton<SceneConfigMgr>.Instance.GetFightMsg(iter.Current.Key);
                if (fightMsg.share >= 1)
                {
                    if (typeList.ContainsKey(fightMsg.type))
                    {
                        // If a kept key has message id 3 and a later key of the same type has id
                        // 5, the later key replaces the earlier one at the same list position;
                        // lower ids are ignored.
                        if (typeList[fightMsg.type] < fightMsg.id)
                        {
                            var msgType = fightMsg.type;
                            // Finds the slot by looking up the type of each stored key, which
                            // works because the list holds one key per type.
                            targetList[targetList.FindIndex(o => Singleton<SceneConfigMgr>.Instance.GetFightMsg((byte)o).type == msgType)] = iter.Current.Key;
                            typeList[fightMsg.type] = fightMsg.id;
                        }
                    }
                    else
                    {
                        typeList[fightMsg.type] = fightMsg.id;
                        targetList.Add(iter.Current.Key);                    
                    }
                }
            }
        }
        ScrollView.dataProvider = targetList.ToArray();
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        BaseController<MapFightController>.Instance.ShowSettlePanel();
    }
}
