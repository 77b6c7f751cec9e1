/*
 * Sits on an effect model and, in Awake, collects its components and snapshots per-particle data.
 * Effect reads this data back when scaling and when ending a fade-out.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectBehaviour : MonoBehaviour
{
    /// <summary>
    /// baseScale is filled only for Local scaling mode, and rate and bursts only when emission was
    /// enabled at Awake; other fields stay default.
    /// </summary>
    public struct ParticleInfo
    {
        public Vector3 baseScale;
        public ParticleSystem.MinMaxCurve rateOverTime;
        public ParticleSystem.Burst[] bursts;
    }
    public ParticleSystem[] particles;
    public Animation[] animations;
    public Animator[] animators;
    public MeshRenderer[] meshRederers;
    public Collider effectCollider;
    public IzBillboard billboard;
    public EffectMoveScale effectMoveScale;

    public Dictionary<ParticleSystem, ParticleInfo> particleInfos;

    /// <summary>
    /// The searches include inactive children. The table is created only when at least one particle
    /// system exists, which is also the only case in which Effect calls GetParticleInfo.
    /// </summary>
    public void Awake()
    {
        billboard = GetComponent<IzBillboard>();
        effectCollider = GetComponent<Collider>();
        animations = GetComponentsInChildren<Animation>(true);
        animators = GetComponentsInChildren<Animator>(true);
        particles = GetComponentsInChildren<ParticleSystem>(true);
        meshRederers = GetComponentsInChildren<MeshRenderer>(true);
        if (particles != null&&particles.Length>0)
        {
            particleInfos = new Dictionary<ParticleSystem, ParticleInfo>();
            ParticleInfo val;
            ParticleSystem.MainModule main;
            ParticleSystem.EmissionModule emission;
            for (int i = 0; i < particles.Length; i++)
            {
                main = particles[i].main;
                val = new ParticleInfo();
                if (main.scalingMode == ParticleSystemScalingMode.Local)
                {
                    val.baseScale = particles[i].transform.localScale;
                }
                emission = particles[i].emission;
                if (emission.enabled)
                {
                    val.rateOverTime = emission.rateOverTime;
                    val.bursts = new ParticleSystem.Burst[emission.burstCount];
                    emission.GetBursts(val.bursts);
                }
                particleInfos[particles[i]] = val;
            }
        }
    }

    /// <summary>
    /// A system not in the table yields a default ParticleInfo, with zero base scale and null
    /// bursts.
    /// </summary>
    public ParticleInfo GetParticleInfo(ParticleSystem particleSystem)
    {
        ParticleInfo ret;
        particleInfos.TryGetValue(particleSystem, out ret);
        return ret;
    }
}
