using UnityEngine;

/// <summary>
/// Stores the attacking camp and a hit-judging delegate for a collision responder. The physics
/// handlers are empty virtuals for subclasses to override, and Clear resets the state, with -1 as
/// the no-camp value.
/// </summary>
public class IzCollideResponder : IzCollider {
    
    /// <summary>
    /// Decides whether a hit from camp iAttackerCamp on the given object counts.
    /// </summary>
    public delegate bool HIT_JUDGE(int iAttackerCamp, GameObject kGO2); 

    //数据
    protected HIT_JUDGE m_fnHitJudge=null;    //攻击判定
    protected int m_iAttackerCamp;
 

    //方法
    public void SetAttackerCamp(int iCamp) 
    { 
        m_iAttackerCamp = iCamp; 
    }
    
    public void SetHitJudger(HIT_JUDGE fnHitJudger) //必须设置 否则无法判断攻击与被攻击都是谁
    {
        m_fnHitJudge = fnHitJudger;
    }
    /// <summary>
    /// Called from subclasses to reset the delegate and camp.
    /// </summary>
    protected virtual void Clear() {
        m_fnHitJudge = null;
        m_iAttackerCamp = -1;
    }

    public virtual void OnTriggerEnter(Collider kOther) { }
    public virtual void OnTriggerExit(Collider kOther) { }
    public virtual void OnCollisionEnter(Collision kCol) { }
    public virtual void OnTriggerStay(Collider kOther) { }
}
