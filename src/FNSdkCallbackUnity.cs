/*
 * Keeps a table of which optional SDK functions are available. It starts with every known name set
 * to unsupported, then overwrites entries from a message passed to FnSdkInitSupprotFunction. Awake
 * stores the component in the static Instance and builds the table, so the other methods rely on
 * Awake having run. The message is a flat list of names and values split on SeparatorChar.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FNSdkCallbackUnity : MonoBehaviour
{
    /// <summary>
    /// The character with code point 1; it separates every name and value in the support message.
    /// </summary>
    public static char SeparatorChar = Convert.ToChar(1);

    private Dictionary<string, bool> _supportFunction;
    public static FNSdkCallbackUnity Instance;

    public string CallbackMsg = "";

    public void Awake()
    {
        Instance = this;
        InitSupportFunction();
    }

    private void InitSupportFunction()
    {
        _supportFunction = new Dictionary<string, bool>();
        _supportFunction.Add(FNSdkSupportFunction.FUNC_hideFloatBar, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_logout, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showBBS, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showFloatBar, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showGameCenter, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showPlatformExitDialog, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showUserCenter, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_switchUser, false);
    }

    public void FnSdkInitSupprotFunction(string msg)
    {
        CallbackMsg = "Function name : FnSdkInitSupprotFunction, msg:" + msg;
        string[] sp = msg.Split(SeparatorChar);
        // Parts are taken in pairs, name then value. For showBBS, true, logout, false joined by
        // SeparatorChar, showBBS becomes supported and logout stays unsupported.
        for (int i = 0; i < sp.Length; i += 2)
        {
            string key = sp[i];
            string value = sp[i + 1];
            // Only the exact lowercase text true counts; True or 1 both map to false.
            Boolean isSupport = (value == "true");
            if (_supportFunction.ContainsKey(key))
            {
                _supportFunction[key] = isSupport;
            }
            else
            {
                _supportFunction.Add(key, isSupport);
            }
        }
    }

    public Boolean IsSupportFunction(string functionName)
    {
        // An unknown name reports false instead of throwing.
        return _supportFunction.ContainsKey(functionName) && _supportFunction[functionName];
    }
}
