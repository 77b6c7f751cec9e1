/*
 * Tints the screen through the UI game panel, but only when the buff's attacher is the main role.
 * Colors come from comma-separated strings parsed in Reset, ApplyColors writes the Color fields
 * back into those strings, and removal fades the tint out.
 */
using UnityEngine;

public class BuffScreenColorAction : BuffAction
{
    [XMLProperty("setFromColor")]
    public bool setFromColor = false;

    [XMLProperty("fromColors")]
    public string fromColors;

    [XMLProperty("toColors")]
    public string toColors;

    [XMLProperty("time")]
    public float time;

    [XMLProperty("fadeOutTime")]
    public float fadeOutTime;

    [XMLProperty("hideWhenFinished")]
    public bool hideWhenFinished = true;

    /// <summary>
    /// Parsed from fromColors in Reset; Clone copies only the strings, so a copy gets its Color
    /// values when Reset runs.
    /// </summary>
    public Color fromColor;

    public Color toColor;

    public override BuffAction Clone()
    {
        BuffScreenColorAction action = new BuffScreenColorAction();
        action.setFromColor = this.setFromColor;
        action.fromColors = this.fromColors;
        action.toColors = this.toColors;
        action.time = this.time;
        action.fadeOutTime = this.fadeOutTime;
        action.hideWhenFinished = this.hideWhenFinished;

        return base.Clone(action);
    }

    public override void Reset()
    {
        base.Reset();

        // Each string needs at least four numbers, r,g,b,a: "1,0,0,0.5" gives half-transparent
        // red. An empty string leaves the previous Color in place.
        if (!string.IsNullOrEmpty(fromColors))
        {
            float[] fromFloatData = ConditionUtil.StringToFloatArray(fromColors);
            fromColor = new Color(fromFloatData[0], fromFloatData[1], fromFloatData[2], fromFloatData[3]);
        }

        if (!string.IsNullOrEmpty(toColors))
        {
            float[] toFloatData = ConditionUtil.StringToFloatArray(toColors);
            toColor = new Color(toFloatData[0], toFloatData[1], toFloatData[2], toFloatData[3]);
        }
    }

    /// <summary>
    /// Inverse of Reset: writes each channel back in "r,g,b,a" order.
    /// </summary>
    public void ApplyColors()
    {
        fromColors = fromColor.r.ToString() + "," + fromColor.g.ToString() + "," + fromColor.b.ToString() + "," + fromColor.a.ToString(); 
        toColors = toColor.r.ToString() + "," + toColor.g.ToString() + "," + toColor.b.ToString() + "," + toColor.a.ToString(); 
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();

        if (buff.attacher == Singleton<GameScene>.Instance.mainRole)
        {
            // With setFromColor the fade starts from fromColor; otherwise only the target color is
            // passed.
            if (setFromColor)
            {
                UIRoot.Instance.uiGamePanel.FadeInOutScreenColor(fromColor, toColor, time, hideWhenFinished);
            }
            else
            {
                UIRoot.Instance.uiGamePanel.FadeInOutScreenColor(toColor, time, hideWhenFinished);
            }
        }
    }

    public override void OnBuffRemoved(bool forceRemoveBuff)
    {
        base.OnBuffRemoved(forceRemoveBuff);

        if (buff.attacher == Singleton<GameScene>.Instance.mainRole)
        {
            // The tint fades out over fadeOutTime, again only for the main role.
            UIRoot.Instance.uiGamePanel.RemoveScreenColor(fadeOutTime);
        }
    }
}
