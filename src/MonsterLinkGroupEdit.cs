/*
 * Draws editor gizmos for a named group of linked monsters. Each non-null member gets a marker
 * sphere in the group colour, and consecutive non-null members are joined by lines in array order.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class MonsterLinkGroupEdit:MonoBehaviour
{
    //组的名称
    public string groupName = "默认关联1";
    //关联的怪物
    public SceneMonsterEdit[] linkMonsters = null;
    //绘制关联颜色
    public Color linkColor = Color.green;

    private void OnDrawGizmos()
    {

        //画怪物之间的
        if (linkMonsters != null && linkMonsters.Length > 0)
        {
            Gizmos.color = linkColor;
            SceneMonsterEdit sme;
            // An x of float.MaxValue means no monster has been drawn yet, so the first one gets no
            // line. Null entries are skipped without breaking the chain.
            Vector3 lastPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            for (int i = 0; i < linkMonsters.Length; i++)
            {
                sme = linkMonsters[i];
                if (sme == null) continue;
                sme.DrawLinkColor(linkColor);
                if (lastPos.x != float.MaxValue)
                {
                    Gizmos.DrawLine(lastPos, sme.transform.position);
                }

                lastPos = sme.transform.position;
            }
        }
    }
}
