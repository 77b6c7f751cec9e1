/*
 * Point entry that adds an id, point type, facing and radius to the shared scene entry fields.
 */
using UnityEngine;

public class ScenePointModel : SceneBaseModel
{
	[XMLPropertyAttribute("pointID")]
	public uint pointID;

	[XMLPropertyAttribute("pointType")]
	public PointType pointType;
	
	[XMLPropertyAttribute("dir")]
	public float dir;

	[XMLPropertyAttribute("radius")]
	public float radius;
}
