/*
 * Trap entry that adds an id and a born radius to the shared scene entry fields.
 */
using UnityEngine;

public class SceneTrapModel : SceneBaseModel
{
	[XMLPropertyAttribute("id")]
	public uint id;

	[XMLPropertyAttribute("born_radius")]
	public float born_radius;
}
