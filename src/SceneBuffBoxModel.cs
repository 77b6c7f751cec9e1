/*
 * Buff box entry that adds an id and a radius to the shared scene entry fields.
 */
using UnityEngine;

public class SceneBuffBoxModel : SceneBaseModel
{
	[XMLPropertyAttribute("id")]
	public int id;

	[XMLPropertyAttribute("radius")]
	public float radius;
}
