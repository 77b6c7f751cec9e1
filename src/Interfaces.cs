/*
 * Contracts for animation event handling, keyed config entries, evolution material fades, pooled
 * object reset, per-frame updates and Unity trigger and collision callbacks.
 */
using UnityEngine;

public interface IAnimationEventHandler
{
    void OnAnimBegin();
    /// <summary>
    /// The new state comes before the old one in the argument order.
    /// </summary>
    void OnAnimStateChange(int newState, int oldState);
    void OnAnimEnd(int animState);
    void OnAnimationKeyEvent(string strArg);
}

public interface IConfig<K>
{
    /// <summary>
    /// Returns the key of type K that identifies this config entry.
    /// </summary>
    K GetKey();
}

public interface IEvolutionUnit
{
    void ChangeEvolutionMaterial();
    void BeginFadeInEvolutionMaterial(string propName, float startValue, float endValue, float fadeTime, float duration);
    void RemoveEvolutionMaterial();
}

public interface IPoolObject
{
    void Reset();
}

public interface IUpdate
{
    void OnUpdate(float dt);
}

public interface IzCollider
{
    void OnTriggerEnter(Collider kOther);
    void OnTriggerExit(Collider kOther);
    void OnCollisionEnter(Collision kCol);
    void OnTriggerStay(Collider kOther);
}
