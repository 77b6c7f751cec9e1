/*
 * Encodes a string as a QR code with ZXing and copies the pixels into a new Texture2D.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;



public class QrCodeCreateUtil
{
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }


    public static Texture2D GetCreateQrCodeTexture(string codeString,int width,int height)
    {
        Texture2D t = new Texture2D(width, height);
        // Encoding at the texture's own size makes the pixel count match SetPixels32, and Apply
        // uploads the pixels.
        Color32[] codeBitmap = Encode(codeString, t.width, t.height);
        t.SetPixels32(codeBitmap);
        t.Apply();
        return t;
    }
}
