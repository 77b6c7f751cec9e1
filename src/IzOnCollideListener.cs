using UnityEngine;

/// <summary>
/// Receives Unity's trigger and collision callbacks on its own GameObject and forwards each to the
/// assigned IzCollider. Events arriving before SetHitResponder, or after the reference is cleared,
/// are dropped.
/// </summary>
public class IzOnCollideListener : MonoBehaviour {
    protected IzCollider m_kHR;
    /// <summary>
    /// Lets the responder be assigned after the component exists; a null argument stops forwarding.
    /// </summary>
    public void SetHitResponder(IzCollider kHR) { m_kHR = kHR; }
    
    public void OnTriggerEnter(Collider kOther) { if (m_kHR != null) { m_kHR.OnTriggerEnter(kOther); } }
    public void OnTriggerExit(Collider kOther) { if (m_kHR != null) { m_kHR.OnTriggerExit(kOther); } }
    public void OnCollisionEnter(Collision kCol) { if (m_kHR != null) { m_kHR.OnCollisionEnter(kCol); } }
    public void OnTriggerStay(Collider kOther) { if (m_kHR != null) { m_kHR.OnTriggerStay(kOther); } }

    void OnDestroy() {
        m_kHR = null;
    }
}
