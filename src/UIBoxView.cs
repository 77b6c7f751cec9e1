/*
 * Adds free, fight and guild box item components to the named children of the PropsProxy when the
 * view wakes, and keeps references to them.
 */
using UnityEngine;

public class UIBoxView : MonoBehaviour
{
    private UIFightBoxItem fightBox;
    private UIFreeBoxItem freeBox;
    private UIGuildBoxItem guildBox;

    private void Awake()
    {
        PropsProxy proxy = base.GetComponent<PropsProxy>();
        this.freeBox = proxy.GetGameObject("FreeBox").AddComponent<UIFreeBoxItem>();
        this.fightBox = proxy.GetGameObject("FightBox").AddComponent<UIFightBoxItem>();
        this.guildBox = proxy.GetGameObject("GuildBox").AddComponent<UIGuildBoxItem>();
    }
}
