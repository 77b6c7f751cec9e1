/*
 * Small helpers shared by the screens and the scene code. Object helpers switch objects on and
 * off, destroy them, hang one object under another and set layers through a tree. Angle helpers
 * turn directions into y rotations in degrees, kept in (-180, 180], which is also the form the
 * position messages carry to the server. The input helpers are the InputField validators (they
 * return the typed character, or '\0' to refuse it) and the checks run before a name or text is
 * sent, which tell the player through a tip why a text is refused.
 */
using System;
using UnityEngine;

public static class GameUtility
{
    /// <summary>
    /// Switches the object on or off; a missing (or destroyed) object is skipped.
    /// </summary>
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Like SetActive, but calls SetActive only when the object's own flag differs, so an object
    /// already in that state gets no OnEnable or OnDisable.
    /// </summary>
    public static void SetActiveSelf(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void Destroy(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
    }

    public static void DestroyImmediate(GameObject go)
    {
        UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>
    /// Makes child a child of parent, keeping its local values. With resetTransform (the panels)
    /// the child is then put on the parent's origin at rotation zero and scale one; effects pass
    /// false and place themselves afterwards.
    /// </summary>
    public static void AddChild(GameObject parent, GameObject child, bool resetTransform = true)
    {
        Transform t = child.transform;
        t.SetParent(parent.transform, false);
        if (resetTransform)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Sets the layer of the object and, when recursive, of everything under it. A check that
    /// returns false for a transform leaves that transform and its subtree as they are.
    /// </summary>
    public static void SetLayer(GameObject go, int layer, bool recursive = true, Func<Transform, int, bool> check = null)
    {
        Transform t = go.transform;
        if (check != null && !check(t, layer))
        {
            return;
        }
        go.layer = layer;
        if (recursive)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                SetLayer(t.GetChild(i).gameObject, layer, true, check);
            }
        }
    }

    /// <summary>
    /// Brings an angle in degrees into (-180, 180]: 270 gives -90, -190 gives 170.
    /// </summary>
    public static float WrapAngle(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle <= -180f)
        {
            angle += 360f;
        }
        return angle;
    }

    /// <summary>
    /// The y rotation that faces along dir: forward (0,0,1) gives 0, right (1,0,0) gives 90.
    /// </summary>
    public static float GetAngle(Vector3 dir)
    {
        return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The turn around y from one direction to another, in (-180, 180]; positive turns right.
    /// </summary>
    public static float GetAngle(Vector3 from, Vector3 to)
    {
        return WrapAngle(GetAngle(to) - GetAngle(from));
    }

    public static bool IsZero(Vector3 v)
    {
        return v.x == 0f && v.y == 0f && v.z == 0f;
    }

    public static bool IsNaN(Vector3 v)
    {
        return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
    }

    /// <summary>
    /// True for a currency type. Rewards and items name their kind by type: 5 is an item, 15 a
    /// skin, 17 a feature and 18 a badge (as UIGoodsGainItem reads them); every other type is a
    /// coin from the coin table.
    /// </summary>
    public static bool isMoney(uint type)
    {
        return type != 5 && type != 15 && type != 17 && type != 18;
    }

    /// <summary>
    /// Cuts a text longer than length characters to its first length characters plus "...".
    /// </summary>
    public static string GetShortName(string name, int length)
    {
        if (name.Length > length)
        {
            return name.Substring(0, length) + "...";
        }
        return name;
    }

    /// <summary>
    /// Checks a name before it is sent. An empty name is refused when notEmpty is set (a role
    /// name) and accepted otherwise (an empty note name clears the note); a name with a banned
    /// word is refused.
    /// </summary>
    public static bool CheckName(string name, bool notEmpty)
    {
        if (string.IsNullOrEmpty(name))
        {
            if (notEmpty)
            {
                SingletonMonoBehaviour<TipsManager>.Instance.Tip("请输入名称");
                return false;
            }
            return true;
        }
        if (HasBannedWord(name))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("名称中含有敏感字，请重新输入");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the text when it may be sent, or null (after a tip) when it holds a banned word.
    /// </summary>
    public static string CheckInput(string text)
    {
        if (HasBannedWord(text))
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("输入内容中含有敏感字，请重新输入");
            return null;
        }
        return text;
    }

    private static bool HasBannedWord(string text)
    {
        FilterWordUtil filter = Singleton<FilterWordUtil>.Instance;
        filter.SourctText = text;
        return filter.CheckFilter();
    }

    #region InputField validators
    /// <summary>
    /// Role ids, ages and guild ids: digits only.
    /// </summary>
    public static char OnRoleIDInput(string text, int charIndex, char addedChar)
    {
        return addedChar >= '0' && addedChar <= '9' ? addedChar : '\0';
    }

    public static char OnNoteNameInput(string text, int charIndex, char addedChar)
    {
        return NameChar(addedChar);
    }

    public static char OnGuildNameIput(string text, int charIndex, char addedChar)
    {
        return NameChar(addedChar);
    }

    public static char OnSlineNameIput(string text, int charIndex, char addedChar)
    {
        return NameChar(addedChar);
    }

    public static char OnChatIput(string text, int charIndex, char addedChar)
    {
        return TextChar(addedChar);
    }

    public static char OnGuildInfoIput(string text, int charIndex, char addedChar)
    {
        return TextChar(addedChar);
    }

    /// <summary>
    /// GM commands are typed as they are.
    /// </summary>
    public static char OnGMIput(string text, int charIndex, char addedChar)
    {
        return addedChar;
    }

    /// <summary>
    /// Names take Chinese characters, letters and digits, nothing else.
    /// </summary>
    private static char NameChar(char c)
    {
        if ((c >= 0x4E00 && c <= 0x9FA5) || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
        {
            return c;
        }
        return '\0';
    }

    /// <summary>
    /// Free texts refuse the angle brackets of rich-text tags and the halves of emoji, which the
    /// texts that show them cannot draw.
    /// </summary>
    private static char TextChar(char c)
    {
        if (c == '<' || c == '>' || char.IsSurrogate(c))
        {
            return '\0';
        }
        return c;
    }
    #endregion
}
