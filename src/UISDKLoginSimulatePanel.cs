/*
 * Takes a nickname and passes a login result to SDKCallBackManager.LoginComplete as if it came
 * from the SDK. The last name used is kept in PlayerPrefs under loginName and refilled on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISDKLoginSimulatePanel : BaseUI
{
    public Button mBtnLoginGame;
    public InputField mNickNameInput;
    public InputField mPwdInput;

    void Start()
    {
        var props = GetComponent<PropsProxy>();
        mBtnLoginGame = props.Get<Button>("Btn_LoginGame");
        mNickNameInput = props.Get<InputField>("Input_NickName");
        mPwdInput = props.Get<InputField>("Input_PassWord");
        mBtnLoginGame.onClick.AddListener(OnLoginGame);
        mNickNameInput.text = PlayerPrefs.GetString("loginName");
    }

    void OnLoginGame()
    {
        PlayerPrefs.SetString("loginName", mNickNameInput.text);
        PlayerPrefs.Save();
        string sdkinfo = "";
        // Fields are joined by the character with code 1. name and uid both take the nickname, and
        // ext is a fixed JSON string.
        string division = ((char)1).ToString();
        sdkinfo += "name = " + mNickNameInput.text;                       //match name
        sdkinfo += division + "uid = " + mNickNameInput.text;             //match id
        sdkinfo += division + "ext = {\"fnpid\":\"1\"}";   //match extended parameters
        SingletonMonoBehaviour<SDKCallBackManager>.Instance.LoginComplete(sdkinfo);
    }
}
