// Small replacement for ZXing's Unity binding (no registry serves it): a barcode writer whose output is
// the Color32 pixels that Texture2D.SetPixels32 takes. The encoding is the ZXing.Net package's.
using UnityEngine;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriterGeneric
    {
        /// <summary>Encodes the text; a set module is black, the rest white, rows from the bottom up as Unity's textures run.</summary>
        public Color32[] Write(string contents)
        {
            Common.BitMatrix matrix = Encode(contents);
            var pixels = new Color32[matrix.Width * matrix.Height];
            Color32 black = new Color32(0, 0, 0, 255), white = new Color32(255, 255, 255, 255);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? black : white;
            return pixels;
        }
    }
}
