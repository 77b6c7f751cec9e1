/*
 * Holds one scene area read from XML attributes, with its points kept as text until ToAreaPoints
 * turns them into vectors.
 */
using UnityEngine;

public class SceneAreaModel
{
    [XMLPropertyAttribute("id")]
    public int id;

    [XMLPropertyAttribute("areaType")]
    public SceneAreaType areaType;

    [XMLPropertyAttribute("areaPoints")]
    public string areaPoints;

    /// <summary>
    /// Reads the comma list in groups of three as x,y,z using invariant culture, so "1,0,2,3,0,4"
    /// gives two points. Values past the last full triple are dropped, and empty text returns null
    /// instead of an empty array.
    /// </summary>
    public Vector3[] ToAreaPoints()
    {
        if (!string.IsNullOrEmpty(areaPoints))
        {
            string[] ss = areaPoints.Split(',');
            Vector3[] points = new Vector3[ss.Length / 3];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new Vector3(float.Parse(ss[i * 3], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ss[i * 3 + 1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ss[i * 3 + 2], System.Globalization.CultureInfo.InvariantCulture));
            }
            return points;
        }
        return null;
    }
}
