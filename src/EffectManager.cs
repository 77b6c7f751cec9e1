/*
 * Pools Effect objects: CreateEffect hands out a reset instance from the cache or a new one. The
 * UpdateManager callback drives every active effect, and effects found in RELEASE go back to the
 * cache at the end of that update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : Singleton<EffectManager> ,IUpdate
{
    protected List<Effect> mEffectCaches;
    protected List<Effect> mActiveEffects;
    protected Effect mActiveEffect;
    protected List<Effect> mDeleteEffectList;

    public EffectManager()
    {
        mEffectCaches = new List<Effect>();
        mActiveEffects = new List<Effect>();
        mDeleteEffectList = new List<Effect>();
        Singleton<UpdateManager>.Instance.AddUpdate(this);
    }

    /// <summary>
    /// The cache is taken from the front, so reused instances come back in the order they were
    /// released.
    /// </summary>
    public Effect CreateEffect()
    {
        if (mEffectCaches.Count==0)
        {
            Effect kEffect = new Effect();
            kEffect.OnInit();
            mActiveEffects.Add(kEffect);
            return kEffect;
        }
        else
        {
            Effect kEffect = mEffectCaches[0];
            mEffectCaches.RemoveAt(0);
            kEffect.OnInit();
            mActiveEffects.Add(kEffect);
            return kEffect;
        }
    }

    /// <summary>
    /// Parent and the UI layer are set before Play, so SetLayer sees both when the model loads and
    /// adds the sorting component. The string is passed to Play as a resource ID.
    /// </summary>
    public Effect PlayUIEffect(string url,Transform parent,float playTime = -1, float delayTime = 0)
    {
        Effect effect=CreateEffect();
        effect.parent = parent;
        effect.layer = "UI";
        effect.Play(url,playTime,delayTime);
        return effect;
    }


    public int GetEffectCount()
    {
       return mActiveEffects.Count;
    }

    public void OnExitScene()
    {
        for (int i = 0, length=mActiveEffects.Count; i < length; i++)
        {
            mActiveEffect = mActiveEffects[i];
            try
            {
               if(mActiveEffect.state!= Effect.EFFECT_STATE.RELEASE)
                    mActiveEffect.OnExitScene();
            }
            catch(Exception e)
            {
                GLogger.LogException(e);
            }
        }
    }

    /// <summary>
    /// The count is read once, so effects created during the loop start updating next frame. An
    /// effect that releases itself during its update is collected a frame later, because the state
    /// check comes before the update. Exceptions are logged per effect, so one failure doesn't stop
    /// the rest.
    /// </summary>
    public void OnUpdate(float dt)
    {
        for (int i = 0,length=mActiveEffects.Count; i < length; i++)
        {
            mActiveEffect = mActiveEffects[i];
            try
            {
                if (mActiveEffect.state != Effect.EFFECT_STATE.RELEASE)
                    mActiveEffect.OnUpdate(dt);
                else
                    mDeleteEffectList.Add(mActiveEffect);
            }
            catch (Exception e)
            {
                GLogger.LogException(e);
            }

        }
        // Released effects leave the active list only after the loop, keeping indices stable while
        // iterating.
        while (mDeleteEffectList.Count > 0)
        {
            mActiveEffect = mDeleteEffectList[0];
            mDeleteEffectList.RemoveAt(0);
            mActiveEffects.Remove(mActiveEffect);
            mEffectCaches.Add(mActiveEffect);
        }
    }
}
