/*
 * Places the active children of this RectTransform on an arc of the given radius, spaced radial
 * degrees apart and centred on the top of the circle. Positions change only when UpdateLayout is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILayoutCircle : MonoBehaviour
{
    public float radius = 10;
    public float radial = 30;
    public int origin = 0;
    List<RectTransform> childs = new List<RectTransform>();
    void Awake()
    {

    }

    public void UpdateLayout()
    {
        RectTransform rt = this.gameObject.transform as RectTransform;
        RectTransform trans;
        int childCount = rt.childCount;

        childs.Clear();
        for (int i = 0; i < childCount; i++)
        {
            trans = rt.GetChild(i).GetComponent<RectTransform>();
            if (trans.gameObject.activeSelf)
            {
                childs.Add(trans);
            }
        }

        int origin = 90;
        float startAngle = (childs.Count - 1) * radial * 0.5f;
        for (int i = 0; i < childs.Count; i++)
        {
            // Three children at 30 degrees get angles 120, 90 and 60, so the first sits left of
            // the top and the last to its right.
            float x = radius * Mathf.Cos((origin + startAngle - i * radial) * Mathf.PI / 180);
            float y = radius * Mathf.Sin((origin + startAngle - i * radial) * Mathf.PI / 180);

            childs[i].localPosition = new Vector2(x, y);
        }
    }
}
