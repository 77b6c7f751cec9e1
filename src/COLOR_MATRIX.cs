/*
 * Builds a 4x4 colour matrix, starting from identity. Its upper-left 3x3 block mixes R, G and B,
 * and the fourth column of the first three rows adds an offset. The setters write into the same
 * matrix without resetting it, so calls combine only where they touch different entries.
 * Brightness and contrast share the offset column, and contrast, saturation and hue share the
 * diagonal; where they overlap, the last call wins.
 */
using UnityEngine;

public class COLOR_MATRIX {

    /// <summary>
    /// Weights for red, green and blue, used as the grey level when saturation is lowered.
    /// </summary>
    private const float LUMINANCER = 0.3086f;
    private const float LUMINANCEG = 0.6094f;
    private const float LUMINANCEB = 0.0820f;

    public Matrix4x4 _matrix;

    public COLOR_MATRIX(){
        _matrix = Matrix4x4.identity;
    }

    public void SetBrightnessMatrix(float v)
    {
        // The offset is given in 0-255 units and scaled to 0-1: v = 51 adds 0.2 to each channel.
        _matrix .m03 = v / 255;
        _matrix .m13 = v / 255;
        _matrix .m23 = v / 255;
    }

    public void SetContrastMatrix(float c)
    {
        // c = 127 gives a scale of 1 and an offset of 0. c = 254 doubles each channel and adds 0.5
        // * (127 - 254) / 255, about -0.25.
        float offset = 0.5f * (127f - c);
        float mutiply = c / 127f;
        _matrix.m00 = mutiply;
        _matrix.m11 = mutiply;
        _matrix.m22 = mutiply;
        _matrix.m03 = offset / 255;
        _matrix.m13 = offset / 255;
        _matrix.m23 = offset / 255;
    }

    public void SetSaturationMatrix( float s )
    {
        // Each output row is the luminance weights times 1 - s, plus s on the diagonal. s = 1
        // keeps the identity, and s = 0 makes all three rows the same weights, which turns colours
        // grey.
        float t = 1f - s;
        float temp = t * LUMINANCER;
        _matrix.m00 = temp + s;  _matrix.m10 = temp;  _matrix.m20 = temp;
        temp = t * LUMINANCEG;
        _matrix.m01 = temp; _matrix.m11 = temp + s; _matrix.m21 = temp; 
        temp = t * LUMINANCEB;
        _matrix.m02 = temp; _matrix.m12 = temp; _matrix.m22 = temp + s;
    }

    public void SetHueMatrix( float h )
    {
        Matrix3x3 matrix = new Matrix3x3();
        Matrix3x3 cosPart = new Matrix3x3();
        Matrix3x3 sinPart = new Matrix3x3();

        // h is in radians, as Mathf.Cos and Mathf.Sin expect.
        float cosv = Mathf.Cos(h);
        float sinv = Mathf.Sin(h);

        float k = 0.213f;
        float j = 0.715f;
        float i = 0.072f;
        
        matrix.m00 = k; matrix.m10 = k; matrix.m20 = k;
        matrix.m01 = j; matrix.m11 = j; matrix.m21 = j;
        matrix.m02 = i; matrix.m12 = i; matrix.m22 = i;

        cosPart.m00 = 1-k;  cosPart.m10 = - k;     cosPart.m20 = - k;
        cosPart.m01 = -j;   cosPart.m11 = 1-j;     cosPart.m21 = -j;
        cosPart.m02 = -i;   cosPart.m12 = -i;      cosPart.m22 = 1-i;
        cosPart.MulNumber(cosv);

        sinPart.m00 = -k;      sinPart.m10 = 0.143f;           sinPart.m20 =-(1 - k);
        sinPart.m01 = -j;      sinPart.m11 = 0.140f;           sinPart.m21 = j;
        sinPart.m02 = 1-i;     sinPart.m12 = -0.283f;          sinPart.m22 = i;
        sinPart.MulNumber(sinv);

        // With h = 0 the sine part is zero, and base plus cosine part gives 1 on the diagonal and
        // 0 elsewhere, so colours are left unchanged.
        matrix.Add(cosPart);
        matrix.Add(sinPart);

        _matrix.m00 = matrix.m00; _matrix.m01 = matrix.m01; _matrix.m02 = matrix.m02;
        _matrix.m10 = matrix.m10; _matrix.m11 = matrix.m11; _matrix.m12 = matrix.m12;
        _matrix.m20 = matrix.m20; _matrix.m21 = matrix.m21; _matrix.m22 = matrix.m22;
    }
}
