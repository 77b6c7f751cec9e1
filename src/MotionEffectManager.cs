/*
 * Pools motion effects by type and drives the active ones. GetMotionEffect takes a cached effect
 * or creates one, resets it and tracks it as active. Update calls OnUpdate on each active effect
 * and moves any that ended RELEASED into the cache. Released effects are first gathered in
 * mDeActiveList and reclaimed after the loop, so the active list is not changed while it is
 * iterated.
 */
using System.Collections.Generic;

public class MotionEffectManager : Singleton<MotionEffectManager>
{
    public MotionEffectManager()
    {
        mActiveList = new List<BaseMotionEffect>();
        mDeActiveList = new List<BaseMotionEffect>();
        m_mapCache = new Dictionary<MotionEffectType, List<BaseMotionEffect>>();
    }

    private List<BaseMotionEffect> mActiveList;
    private List<BaseMotionEffect> mDeActiveList;
    private Dictionary<MotionEffectType, List<BaseMotionEffect>> m_mapCache;

    public BaseMotionEffect GetMotionEffect(MotionEffectType eType)
    {
        BaseMotionEffect effect = null;

        if (m_mapCache.ContainsKey(eType))
        {
            List<BaseMotionEffect> lstEft = m_mapCache[eType];
            if (lstEft.Count > 0)
            {
                effect = lstEft[0];
                lstEft.RemoveAt(0);
            }
        }

        if (effect == null)
        {
            // CIRCLE is the only type created here.
            if (eType == MotionEffectType.CIRCLE)
            {
                effect = new CircleMotionEffect();
            }
        }

        // Every handed-out effect, new or reused, is reset to READY with speed 0.5 and no
        // callbacks.
        effect.Reset();
        if (mActiveList.Contains(effect) == false)
        {
            mActiveList.Add(effect);
        }

        return effect;
    }

    public void ReclaimMotionEffect(BaseMotionEffect effect)
    {
        int index = mActiveList.IndexOf(effect);
        if (index >= 0)
        {
            mActiveList.RemoveAt(index);
        }

        if (null != effect)
        {
            List<BaseMotionEffect> lstEft;
            if (m_mapCache.ContainsKey(effect.type))
            {
                lstEft = m_mapCache[effect.type];
            }
            else
            {
                lstEft = new List<BaseMotionEffect>();
                m_mapCache[effect.type] = lstEft;
            }

            // No duplicate check: reclaiming the same effect twice puts it in the cache twice.
            lstEft.Add(effect);
        }
    }

    public int GetMotionEffectCount()
    {
        return mActiveList.Count;
    }

    public void Release()
    {
        // Releases every active effect, then moves all of them to the cache, emptying the active
        // list.
        int count = mActiveList.Count;
        for (int i = 0; i < count; i++)
        {
            mActiveList[i].Release();
            this.mDeActiveList.Add(mActiveList[i]);
        }

        while (this.mDeActiveList.Count > 0)
        {
            this.ReclaimMotionEffect(this.mDeActiveList[0]);
            this.mDeActiveList.RemoveAt(0);
        }
    }

    public void Update(float dt)
    {
        // Count is read once, so effects added during OnUpdate wait for the next frame.
        int count = mActiveList.Count;
        for (int i = 0; i < count; i++)
        {
            mActiveList[i].OnUpdate(dt);
            if (mActiveList[i].state == BaseMotionEffect.STATE.RELEASED)
            {
                this.mDeActiveList.Add(mActiveList[i]);
            }
        }

        while (this.mDeActiveList.Count > 0)
        {
            this.ReclaimMotionEffect(this.mDeActiveList[0]);
            this.mDeActiveList.RemoveAt(0);
        }
    }
}
