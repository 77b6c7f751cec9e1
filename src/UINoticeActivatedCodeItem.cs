/*
 * Code entry section of the notice panel. Typed input passes through GameUtility.OnChatIput, and
 * the button sends the text to RoleController.RequestRoleCDKey.
 */
using UnityEngine;
using UnityEngine.UI;


public class UINoticeActivatedCodeItem : MonoBehaviour 
{
    private InputField InputNickName;
    private Button EnterlButton;

    void Awake()
    {
        PropsProxy pp = GetComponent<PropsProxy>();
        InputNickName = pp.Get<InputField>("InputNickName");
        InputNickName.onValidateInput += GameUtility.OnChatIput;
        EnterlButton = pp.Get<Button>("EnterlButton");
        EnterlButton.AddListener(OnEnterlButtonClick);
    }

    void OnEnterlButtonClick()
    {
        // Empty input shows a tip and sends no request.
        if (string.IsNullOrEmpty(InputNickName.text))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("请输入激活码");
            return;
        }
        BaseController<RoleController>.Instance.RequestRoleCDKey(InputNickName.text);
    }
}
