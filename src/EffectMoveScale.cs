/*
 * Component of an effect that scales the effect itself: Effect hands it the effect's scale as
 * baseFactor instead of scaling the transform, and it keeps the effect at the scale it was made
 * with times that factor.
 */
using UnityEngine;

public class EffectMoveScale : MonoBehaviour
{
    public float baseFactor = 1f;

    private Vector3 mBaseScale;

    private void Awake()
    {
        mBaseScale = transform.localScale;
    }

    private void LateUpdate()
    {
        transform.localScale = mBaseScale * baseFactor;
    }
}
