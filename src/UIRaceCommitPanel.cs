/*
 * Season-end award popup: on enable it shows the last stage and lists the award items of the
 * previous race config, and closing it opens the new race panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class UIRaceCommitPanel :BaseUI {
    UIStageBigItem stageBigItem;
    GUIDataTable GoodsList;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = GetComponent<PropsProxy>();
        stageBigItem = proxy.GetGameObject("UIStageBigItem").AddComponent<UIStageBigItem>();
        GoodsList = proxy.Get<GUIDataTable>("GoodsList");
        GoodsList.tableItemRenderer = typeof(UIGoodsGainItem);
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        RaceController.Instance.ShowNewRacePanel();
    }

    void OnEnable()
    {
        Show();
    }

    public void Show()
    {
        p_race race = Singleton<Global>.Instance.role.race;
        stageBigItem.SetStage(race.last_stage_lv, race.last_stage_recv);

        // Awards come from the previous race, race.id - 1.
        ConfigRace config = RaceController.Instance.GetRaceConfig(race.id - 1);
        f_race_award award = null;
        List<string[]> conditions;
        List<p_wilditem> items = new List<p_wilditem>();
        for (int i = 0; i < config.award.Count; i++)
        {
            // The first award whose id equals last_stage_lv is used; later matches are ignored.
            if (config.award[i].id == race.last_stage_lv)
            {
                award = config.award[i];
                // Each parsed condition becomes one item whose type is its first field; the type
                // id and count come from ConditionUtil, with the count looked up by that type
                // across all conditions.
                conditions = ConditionUtil.ParseCondition(award.coins);
                items = new List<p_wilditem>();
                for (int j = 0; j < conditions.Count; j++)
                {
                    p_wilditem item = new p_wilditem();
                    item.type = byte.Parse(conditions[j][0]);
                    item.typeid = (ushort)ConditionUtil.GetCondtionTypeId(conditions[j]);
                    item.cnt = (uint)ConditionUtil.GetCondtionValue(conditions, uint.Parse(conditions[j][0]));
                    items.Add(item);
                }
                break;
            }
        }
        // No matching award empties the list.
        if (award==null)
        {
            GoodsList.dataProvider = null;
        }
        else
        {
            GoodsList.dataProvider = items.ToArray();
        }
    }

}
