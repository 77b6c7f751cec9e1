/*
 * Holds the role level needed for each gated feature, and a check that compares the role's level
 * with a threshold. When the check fails it shows a tip naming the required level. Several
 * features share a threshold value.
 */
using UnityEngine;

public class OpenLVMgr {

    //点击聊天按钮 
    public static int CHAT = 3;
    //首充功能
    public static int FIRST_PAY = 2;
    //限时购功能
    public static int LIMIT_TIME_PAY = 4;
    //公会等级小于2 
    public static int ALLY = 2;
    //公会等级小于3
    public static int ALLY_LOGIN_PANEL_BTN = 3;
    //社团4级以下不准操作
    public static int GUILD = 4;
    //宝箱 
    public static int BOX = 2;
    //连赢 
    public static int SLINE = 4;
    //小队战 
    public static int TEAM_FIGHT = 5;
    //私人房
    public static int PRI_FIGHT = 4;

    public static bool CheckOpen(int lv) {
        // Example: at role lv 3, CheckOpen(GUILD) compares against 4, returns false and shows a
        // tip naming level 4.
        if (Singleton<Global>.Instance.role.lv >= lv) {
            return true;
        } else {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("等级达到{0}级后功能开启", lv));
            return false;
        }
    }
}
