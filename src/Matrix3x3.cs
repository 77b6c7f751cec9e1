/*
 * 3x3 matrix of floats (row, column), zero when made, for COLOR_MATRIX's hue rotation: MulNumber
 * scales every entry and Add adds another matrix entry by entry, both in place.
 */
public class Matrix3x3
{
    public float m00;
    public float m01;
    public float m02;
    public float m10;
    public float m11;
    public float m12;
    public float m20;
    public float m21;
    public float m22;

    public void MulNumber(float value)
    {
        m00 *= value; m01 *= value; m02 *= value;
        m10 *= value; m11 *= value; m12 *= value;
        m20 *= value; m21 *= value; m22 *= value;
    }

    public void Add(Matrix3x3 other)
    {
        m00 += other.m00; m01 += other.m01; m02 += other.m02;
        m10 += other.m10; m11 += other.m11; m12 += other.m12;
        m20 += other.m20; m21 += other.m21; m22 += other.m22;
    }
}
