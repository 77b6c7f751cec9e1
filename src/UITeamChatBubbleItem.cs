/*
 * Shows one team chat bubble that hides itself five seconds after its last message. SetChatData
 * activates the item and colors the text with the sender's chat-popup theme color. It also picks a
 * background sprite named after that popup id. Update counts the five seconds down and then
 * deactivates the GameObject, which also stops Update until SetChatData activates it again.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UITeamChatBubbleItem : MonoBehaviour
{   
	private TextEx Text;
    private GameObject VoiceItem;
    private Text VoiceItemText;
    private GUIAltasIcon BGImg;
    private float showTime;
    // Use this for initialization
    void Awake () {
        var p = gameObject.GetComponent<PropsProxy>();
        Text = p.Get<TextEx>("TextEx");
        // The emoji child's material gets its shader refreshed once, at creation.
        var t = Text.GetComponentInChildren<TextExEmoji>();
        if (t != null)
        {
            Shaders.RefreshShader(t.material);
        }
        VoiceItem = p.GetGameObject("VoiceItem");
        VoiceItemText = p.Get<Text>("VoiceItemText");
        // The icon component is added at runtime and loads its sprites from the chat background
        // bundle.
        BGImg = p.GetGameObject("BG").AddComponent<GUIAltasIcon>();
        BGImg.assetbundleUrl = AssetBundleURL.UI_CHAT_BG;
    }
    public void SetChatData(Game.m_chat_msg_toc _data)
    {
        GameUtility.SetActiveSelf(gameObject, true);
        ushort iskin = _data.msg.sender.feature.chat_popup;
        string theme_color = "ffffff";
        // A popup id of 0, a missing config or an empty theme color leaves the text white.
        if (iskin != 0)
        {
            var cfg = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID(iskin);
            if (cfg != null && !string.IsNullOrEmpty(cfg.theme_color))
            {
                theme_color = cfg.theme_color;
            }
        }
        Text.text = TextExRichUtil.Color(_data.msg.msg.msg, theme_color);
        // The sprite name uses the raw popup id even when it is 0; for example, id 3 gives
        // chatbg_3_right.
        BGImg.SetIcon("chatbg_" + _data.msg.sender.feature.chat_popup.ToString() + "_right");
        // Each new message restarts the five-second timer.
        showTime = 5.0f;
    }

    // Update is called once per frame
    void Update () {
        if (showTime > 0)
        {
            showTime -= Time.deltaTime;
        }
        else
        {
            GameUtility.SetActiveSelf(gameObject, false);
        }
	}
}
