/*
 * Death-screen popup for picking an unlocked character. ShowUI hides the game UI, fills the grid,
 * preselects the current fight career and only then attaches the selection handler. A later pick
 * asks SceneController to switch to that career.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;


/// <summary>
/// 死亡后的选择角色
/// </summary>
public class UIDeadChooseCharacterPanel : BaseUI {
    protected GUIDataGridII characterIcons;

    void Awake() {
        showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        characterIcons = proxy.Get<GUIDataGridII>("CharacterList");
        characterIcons.tableItemRenderer = typeof(UIDeadChooseCharacterItem);
    }

    void OnSelectedChangeHandler(object item) {
        // Reads the grid's selectedItem rather than the handler argument.
        SystemHeadIconData carrer = characterIcons.selectedItem as SystemHeadIconData;
        if (carrer != null) {
            BaseController<SceneController>.Instance.RequestSwitchCarrer(carrer.carrer, true);
        }
    }

    public override void ShowUI() {
        base.ShowUI();
        BaseController<GameController>.Instance.DeadHideGameUI();

        // The handler is detached while the grid is filled and preselected, so setting selectIndex
        // sends no switch request. It is attached again only when data exists.
        characterIcons.selectedChangeHandler = null;
        SystemHeadIconData[] icons = Singleton<SceneConfigMgr>.Instance.GetUnLockCharacters();
        characterIcons.dataProvider = icons;
        if (characterIcons.dataProvider != null) {
            for (int i = 0; i < icons.Length; i++) {
                if (icons[i].carrer == Singleton<GameScene>.Instance.fightCarrer) {
                    characterIcons.selectIndex = i;
                    break;
                }
            }
            characterIcons.selectedChangeHandler = OnSelectedChangeHandler;
        }
    }
}
