/*
 * Shows the main role's fight level and XP bar. It refreshes when enabled, when the XP event fires
 * and when a game scene is entered. The listeners exist only while the object is enabled.
 */
using UnityEngine;
using Game;
using UnityEngine.UI;
public class UIFightLvXpItem : MonoBehaviour {

    Image bar;
    Text lvText;

    void Awake()
    {
        PropsProxy petProxy = this.gameObject.GetComponent<PropsProxy>();
        bar = petProxy.Get<Image>("FightXPBar");
        lvText = petProxy.Get<Text>("FightLVText");
    }

    void OnEnable() 
    {
        GameDispatcher.AddEventListener("ROLE_FIGHT_LVXP_CHANGE", OnLVXPChange);
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
        UpdateView();
    }

    void OnDisable() 
    {
        GameDispatcher.RemoveEventListener("ROLE_FIGHT_LVXP_CHANGE", OnLVXPChange);
        GameDispatcher.RemoveEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnLVXPChange()
    {
        UpdateView();
    }

    private void OnEnterGameScene()
    {
        UpdateView();
    }

    private void UpdateView()
    {
        // With no main role, the bar and text keep whatever they last showed.
        if (Global.GAME_SCENE.mainRole != null)
        {
            p_vmap_role role = Global.GAME_SCENE.mainRole.GetElementData<p_vmap_role>();
            int currentExp = RoleDataMgr.Instance.GetLvFightExp(role.lv);
            // Fill is XP over the amount the role's level requires, and 1f forces float division;
            // xp 30 against 120 gives 0.25.
            bar.fillAmount = role.xp * 1f / currentExp;
            lvText.text = string.Format("Lv.{0}", role.lv);
        }
    }
}
