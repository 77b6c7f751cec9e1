/*
 * Holds one glyph's rectangle in the font texture, its draw offsets and advance, and its
 * per-character kerning against the preceding character, with helpers to clip the rectangle to
 * bounds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sprite information equivalent, holding the data from the BMFont's glyph structure.
/// More info: http://www.angelcode.com/products/bmfont/doc/file_format.html
/// </summary>

[System.Serializable]
public class BMGlyph
{
	public int index;	// Index within the array
	public int x;		// Sprite position in the texture
	public int y;
	public int width;
	public int height;
	public int offsetX;	// When drawn, the sprite should be offset by this much
	public int offsetY;
	public int advance;	// Character width offset
	public int channel;	// Index of the texture into which the character was packed

	/// <summary>
	/// Flat pairs [previousChar, amount, ...]. This stays null until the first SetKerning call.
	/// </summary>
	public List<int> kerning = null;

	/// <summary>
	/// Scans the pairs two at a time. With {65, -2, 86, -1}, GetKerning(86) returns -1. A
	/// previousChar of 0 or an unknown character gives 0.
	/// </summary>
	public int GetKerning (int previousChar)
	{
		if (kerning != null && previousChar != 0)
		{
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar) return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// Overwrites the amount if the character already has a pair, otherwise appends a new pair, so
	/// each character appears at most once.
	/// </summary>
	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Clips the glyph to [xMin, xMax] × [yMin, yMax], moving offsets by the amount cut from the
	/// left or top so that the drawn pixels keep their place. For example, x = 3 and xMin = 5 give
	/// x = 5, width - 2 and offsetX + 2.
	/// </summary>
	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		// The far edges are taken before x and y are moved, so the right and bottom clipping uses
		// the original extent.
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int offset = xMin - x;
			x += offset;
			width -= offset;
			offsetX += offset;
		}

		if (y < yMin)
		{
			int offset = yMin - y;
			y += offset;
			height -= offset;
			offsetY += offset;
		}

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
