/*
 * An empty component with no fields or behaviour, so it only tags a GameObject.
 */
using UnityEngine;

public class SphereColliderEdit : MonoBehaviour
{
  
}
