/*
 * One mass point of a Trail chain, linked to its neighbours. Its update adds spring forces, wind
 * and drag, then keeps the point within a maximum distance of the previous joint; the head has no
 * pre, so it never moves here and Trail positions it.
 */
using UnityEngine;

public class TrailJoint
{
    public float massInverse = 0.05f;
    public Vector3 pos;
    public Vector3 speed;
    public TrailJoint pre;
    public TrailJoint next;
    public void update(float deltaTime, Trail tu)
    {
        if (this.pre == null)
        {
            return;
        }
        Vector3 a = this.pre.pos - this.pos;
        float magnitude = a.magnitude;
        Vector3 normalized = a.normalized;
        Vector3 a2 = a * tu.flexible;
        // For the last joint only the x part of the trail's backward direction is kept, scaled by
        // endForce as a pull.
        Vector3 a3 = -tu.transform.forward;
        a3.y = 0f;
        a3.z = 0f;


        Vector3 a4 = (this.next == null) ? (a3 * tu.endForce) : ((this.next.pos - this.pos) * tu.flexible);
        Vector3 vector;
        if (tu.windSpace == Trail.WindSpace.LOCAL)
        {
            vector = ((a2 + a4 + tu.transform.TransformDirection(tu.wind)) * this.massInverse);
        }
        else
        {
            vector = (a2 + a4 + tu.wind) * this.massInverse;
        }
        this.speed += vector;
        // The stretch limit is checked against the distance measured before this step's move; a
        // joint that is too far away is snapped onto the limit along the line to pre.
        float num = tu.limitMax * tu.limitMaxScaleCurrent;
        if (magnitude > num)
        {
            this.pos = this.pre.pos - num * normalized;
        }
        this.pos += this.speed * deltaTime;
        float num2 = this.speed.magnitude;
        // Drag removes drag*deltaTime of the speed each step, so 7*0.02 keeps 86%; at
        // drag*deltaTime of 1 or more the speed becomes zero rather than reversing.
        num2 -= tu.drag * deltaTime * num2;
        num2 = Mathf.Max(0f, num2);
        this.speed = this.speed.normalized * num2;

    }
}
