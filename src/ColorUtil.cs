/*
 * Builds a shared palette of Unity colors and returns entries by index. Both initializers fill the
 * same static list only while it is null, so whichever of InitMapEditorColor or InitColor runs
 * first decides its contents. Each getter calls its initializer before indexing.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class ColorUtil {

	private static int[] rrs = {192,144,128,128,238,255,255,255,224,255,144,80,255,40,100,120,72,160,255,56,56,78,255,101,128,60,96};
	private static int[] ggs = {128,153,208,255,238,160,144,64,48,255,153,80,192,136,117,134,84,80,224,68,68,35,86,200,132,192,255};
	private static int[] bbs = {255,255,208,128,112,96,144,64,224,255,255,80,80,96,255,255,255,255,64,255,255,192,9,232,144,72,64};

	public static readonly Color DEMAGE_R = new Color(1f, 0.47058824f, 0.47058824f);
	public static readonly Color DEMAGE_Y = new Color(0.56862745f, 0.96862745f, 0.654902f);

	public static readonly Color WIFI_GOOD = new Color (0.56862745f, 0.96862745f, 0.654902f);
	public static readonly Color WIFI_NORMAL = new Color (0.56862745f, 0.9529412f, 0.96862745f);
	public static readonly Color WIFI_BAD = new Color (1f, 0.6627451f, 0.6627451f);

	public static readonly Color NICKNAME_SELF_COLOR = new Color(0.8f, 0.84705883f, 0.3529412f);
	public static readonly Color NICKNAME_OTHER_COLOR = new Color(0.84313726f, 0.4f, 0.4f);

	private static List<Color> colors;
	public static int colorCount;

	/// <summary>
	/// Strips "#" and "0x", then reads the first six hex digits as red, green and blue bytes scaled
	/// to 0–1, with alpha left at 1. For example "#FF8000" gives r = 1, g ≈ 0.502, b = 0. Fewer
	/// than six digits make Substring throw.
	/// </summary>
	public static Color HexToColor (string hex) {
		hex = hex.Replace ("#","");
		hex = hex.Replace ("0x","");
		float r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber)/255.0f;
		float g = byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber)/255.0f;
		float b = byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber)/255.0f;
		return new Color (r,g,b);
	}

	public static bool InitMapEditorColor(){

		if (colors == null) {
			colors = new List<Color>();
			
			// The three channel tables are read in parallel, so they must keep the same length.
			for(int i=0; i<rrs.Length; i++){
				Color color = new Color(rrs[i] / 255.0f, ggs[i] / 255.0f, bbs[i] / 255.0f);
				colors.Add(color);
			}
		}
		return true;
	}

	public static bool InitColor()
	{
		if (colors == null) {
			colors = new List<Color>();
			Dictionary<uint,ConfigColor> colorD = XMLReader.ReadBinaryConfigs<uint,ConfigColor>("f_color");
			int count = colorD.Count;
			// Looks up keys 0 to count-1, so the config keys must run consecutively from 0; a gap
			// makes the dictionary lookup throw.
			for (int i=0;i<count;i++)
			{
				Color color = HexToColor (colorD[(uint)i].rgb);
				colors.Add(color);
			}
		}
		return true;
	}

	public static Color GetColorByEditor(int index)
	{
		InitMapEditorColor ();
		return colors [index];
	}

	public static Color GetColor(int index)
	{
		InitColor ();
		return colors [index];
	}
}
