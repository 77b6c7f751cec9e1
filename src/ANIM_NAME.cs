/*
 * Shared animation names as read-only strings; Ready alone starts with a capital.
 */
using UnityEngine;

public class ANIM_NAME
{
    public static readonly string ready = "Ready";
    public static readonly string run = "run";
    public static readonly string dead = "dead";
    public static readonly string hurt = "hurt";
}
