/*
 * Coin bar that shows the role's silver, egg, gold and guild coin in whichever of its four text
 * fields exist, since each is optional. It subscribes to ROLE_COIN_CHANGE while enabled and
 * refreshes at once when enabled. Optional buttons open a tip, the share panel or the pay panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UICoinItem : MonoBehaviour {
    private Text mGlodText;
    private Text mEggText;

    private Text mGoldEggText;

    private Text mGuildGoldText;

    void Awake() {
        PropsProxy proxy = gameObject.GetComponent<PropsProxy>();
        mGlodText = proxy.Get<Text>("GlodText");
        mEggText = proxy.Get<Text>("EggText");
        mGoldEggText = proxy.Get<Text>("GoldEggText");
        mGuildGoldText = proxy.Get<Text>("GuildGoldText");

        Button btn = proxy.Get<Button>("AddGold");
        // Each button is optional, so a prefab may leave any of them out.
        if (btn != null) {
            btn.AddListener(OnAddGoldHandler);
        }

        btn = proxy.Get<Button>("AddEgg");
        if (btn != null) {
            btn.AddListener(OnAddEggHandler);
        }

        btn = proxy.Get<Button>("GoldAddEgg");
        if (btn != null) {
            // The GoldAddEgg button is shown only when the pay UI is allowed, but its listener is
            // attached either way.
            GameUtility.SetActiveSelf(btn.gameObject, ApplicationManager.IsShowPayUI());
            btn.AddListener(OnAddGoldEggHandler);
        }
    }

    void OnEnable() {
        GameDispatcher.AddEventListener("ROLE_COIN_CHANGE", OnCoinChange);
        // Refreshes immediately so the values are current without waiting for the next event.
        OnCoinChange();
    }

    void OnDisable() {//ILRuntime下OnDestroy不触发
        GameDispatcher.RemoveEventListener("ROLE_COIN_CHANGE", OnCoinChange);
    }

    void OnAddGoldHandler() {
        // The gold button shows only a tip and opens no purchase.
        SingletonMonoBehaviour<TipsManager>.Instance.Tip("每局游戏结束后奖励");
    }

    void OnAddGoldEggHandler() {
        BaseController<PayController>.Instance.ShowPayPanel(0);
    }

    void OnAddEggHandler() {
        BaseController<ShareController>.Instance.ShowSharePanel();
    }

    void OnCoinChange() {
        // Without a role the texts keep their previous values.
        if (Singleton<Global>.Instance.role != null) {
            if (mGlodText != null) {
                // GlodText shows silver; GoldEggText below shows gold.
                mGlodText.text = Singleton<Global>.Instance.role.coin.silver.ToString();
            }
            if (mEggText != null) {
                mEggText.text = Singleton<Global>.Instance.role.coin_ex.egg.ToString();
            }
            if (mGoldEggText != null) {
                mGoldEggText.text = Singleton<Global>.Instance.role.coin.gold.ToString();
            }
            if (mGuildGoldText != null) {
                mGuildGoldText.text = Singleton<Global>.Instance.role.coin_ex.guildc.ToString();
            }
        }
    }
}
