/*
 * Keeps red-dot markers in a dictionary keyed by group + "_" + hotKey, where each entry holds its
 * marker objects, an active flag, a button and an optional display condition. RegisterHotPoint
 * creates or extends an entry, and ActiveHotPoint and DeActiveHotPoint set the flag and show or
 * hide the markers. The state can be set before any marker is registered: a placeholder entry is
 * created and keeps the flag, and later registrations copy it onto their object. HasActiveHot
 * reads one key, while HasGroupHot scans all keys by prefix for a parent marker.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HotPointMgr :Singleton<HotPointMgr>
{
    /// <summary>
    /// One entry per key, possibly shared by several marker objects; active holds the logical state
    /// even when the markers are hidden or absent.
    /// </summary>
    public class HotPoint
    {
        public List<GameObject> gameObjects = new List<GameObject>();
        public bool active = false;
        public Button button;
        public ConditionCheck conditionCall;
    }


    public static readonly string ALL = "all";
    public static readonly string SOCIAL_GROUP = "SOCIAL_GROUP";
    public static readonly string CHAT_GROUP = "CHAT_GROUP";
    public static readonly string CHAT_PRIV_GROUP = "CHAT_PRIV_GROUP";
    public static readonly string CHAT_GUILD_GROUP = "CHAT_GUILD_GROUP";


    public static readonly string NOTICE_GROUP = "NOTICE_GROUP";
    public static readonly string NOTICE_GROUP_LOGIN_AWARD = "NOTICE_GROUP_LOGIN_AWARD";
    public static readonly string NOTICE_GROUP_PUZZIE_AWARD = "NOTICE_GROUP_PUZZIE_AWARD";
    public static readonly string NOTICE_GROUP_LOGIN_SEVEN = "NOTICE_GROUP_LOGIN_SEVEN";
    public static readonly string NOTICE_GROUP_DRAGON = "NOTICE_GROUP_DRAGON";

    public static readonly string MISSION = "MISSION";
    public static readonly string SLINE = "SLINE";
    public static readonly string SLINE_GROUP_E1 = "SLINE_GROUP_E1";
    public static readonly string SLINE_GROUP_E2 = "SLINE_GROUP_E2";
    public static readonly string SLINE_GROUP_E3 = "SLINE_GROUP_E3";

    public static readonly string MISSION_DAY = "MISSION_DAY";
    public static readonly string MISSION_VIP = "MISSION_VIP";
    public static readonly string MISSION_GROWUP = "MISSION_GROWUP";
    /// <summary>
    /// Holds "GROWUP" rather than the constant's own name, so keys built from it start with
    /// "GROWUP_".
    /// </summary>
    public static readonly string MISSIONGROWUP = "GROWUP";

    public static readonly string CARRER = "CARRER";

    public static readonly string GUILD_GROUP= "GUILD_GROUP";
    public static readonly string GUILD_GROUP_REQ = "GUILD_GROUP_REQ";
    public static readonly string GUILD_GROUP_WELFARE = "GUILD_GROUP_WELFARE";
    public static readonly string GUILD_GROUP_SECRET = "GUILD_GROUP_SECRET";
    

    public static readonly string ACTIVE_SKIN = "ACTIVE_SKIN";
    public static readonly string ACTIVE_SKIN_PET_BUTTON = "ACTIVE_SKIN_PET_BUTTON";
    public static readonly string ACTIVE_SKIN_SHOP_BUTTON = "ACTIVE_SKIN_SHOP_BUTTON";
    
    

    public delegate bool ConditionCheck();

    /// <summary>
    /// Keys are formed by string concatenation, so hotKey goes through ToString; for example group
    /// GUILD_GROUP with hotKey 3 gives "GUILD_GROUP_3".
    /// </summary>
    Dictionary<string, HotPoint> hotPoints = new Dictionary<string, HotPoint>();

    /// <summary>
    /// Returns the entry for the key, creating it on first use. Later calls append another marker
    /// object and replace the stored button and condition, so only the most recent button and
    /// condition are kept.
    /// </summary>
    public HotPoint RegisterHotPoint(string group, object hotKey, GameObject gameObject,Button button = null, UnityEngine.Events.UnityAction clickCallBack = null,ConditionCheck conditionCall=null)
    {
        string key = group +"_" +hotKey;
        HotPoint hotPoint;
        if (!hotPoints.ContainsKey(key))
        {
            hotPoint = new HotPoint();
            hotPoint.gameObjects.Add(gameObject);
            hotPoint.active = false;
            hotPoint.button = button;
            hotPoint.conditionCall = conditionCall;

            if (button != null)
            {
                button.AddListener(clickCallBack);
            }

            hotPoints[key] = hotPoint;
        }
        else
        {
            // Existing entry: the new marker is set to the stored state at once, so a marker
            // registered after ActiveHotPoint still appears.
            hotPoint = hotPoints[key];
            hotPoint.gameObjects.Add(gameObject);
            hotPoint.button = button;
            hotPoint.conditionCall = conditionCall;

            if (button != null)
            {
                button.AddListener(clickCallBack);
            }
            if (gameObject != null)
            {
                gameObject.SetActiveSelf(hotPoint.active);
            }
            
        }
        return hotPoint;
    }

    /// <summary>
    /// Detaches a marker from the first entry that lists it and drops the entry once its list is
    /// empty. The break is required both to stop after one match and because the dictionary was
    /// just modified, which would make continuing the foreach throw.
    /// </summary>
    public void RemoveHotPoint(GameObject gameObject)
    {
        foreach (var curKV in hotPoints)
        {
            if (curKV.Value.gameObjects.Contains(gameObject))
            {
                curKV.Value.gameObjects.Remove(gameObject);
                if (curKV.Value.gameObjects.Count == 0)
                {
                    hotPoints.Remove(curKV.Key);
                }
                break;
            }
        }
    }

    public bool HasActiveHot(string group, object hotKey)
    {
        string key = group + "_" + hotKey;
        if (hotPoints.ContainsKey(key))
        {
            var hotPoint = hotPoints[key];
            return hotPoint.active;
        }
        return false;
    }

    /// <summary>
    /// The flag is set before the condition runs, so when the condition returns false the markers
    /// stay as they are, but HasActiveHot and HasGroupHot still report this key as active.
    /// </summary>
    public void ActiveHotPoint(string group, object hotKey)
    {
        string key = group + "_" + hotKey;
        if (hotPoints.ContainsKey(key))
        {
            var hotPoint = hotPoints[key];
            hotPoint.active = true;

            if (hotPoint.conditionCall != null)
            {
                if (!hotPoint.conditionCall())
                {
                    return;
                }
            }

            if (hotPoint.gameObjects.Count > 0)
            {
                for (int i = 0; i < hotPoint.gameObjects.Count; i++)
                {
                    if (hotPoint.gameObjects[i] != null)
                    {
                        hotPoint.gameObjects[i].SetActiveSelf(true);
                    }

                }
            }
        }
        else
        {
            // No entry yet: a placeholder is registered with a null object and no button, so the
            // state survives until a real marker registers under the same key.
            var hotpoint =RegisterHotPoint(group, hotKey, null, null);
            hotpoint.active = true;
        }
    }

    public void DeActiveHotPoint(string group, object hotKey)
    {
        string key = group +"_" +hotKey;
        if (hotPoints.ContainsKey(key))
        {
            var hotPoint = hotPoints[key];
            hotPoint.active = false;

            if (hotPoint.gameObjects.Count > 0)
            {
                for (int i = 0; i < hotPoint.gameObjects.Count; i++)
                {
                    if (hotPoint.gameObjects[i] != null)
                    {
                        hotPoint.gameObjects[i].SetActiveSelf(false);
                    }

                }
            }
        }
        else
        {
            var hotpoint = RegisterHotPoint(group, hotKey, null, null);
            hotpoint.active = false;
        }
    }

    /// <summary>
    /// Matches by prefix, so group MISSION also counts keys such as "MISSION_DAY_..." and
    /// "MISSIONx". The group's own "_all" key is skipped, which lets a group-level marker be active
    /// without counting toward its own group.
    /// </summary>
    public bool HasGroupHot(string group)
    {
        foreach(var curKV in hotPoints)
        {
            if (curKV.Key.StartsWith(group))
            {
                if (curKV.Value.active)
                {
                    if (curKV.Key != group + "_" + ALL)
                    {
                        return true; 
                    }
                }
            }
        }
        return false;
    }
}
