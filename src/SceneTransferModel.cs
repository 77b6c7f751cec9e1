/*
 * Transfer entry holding an effect path, the target map id, the target point id and a trigger
 * radius, on top of the shared fields.
 */
using UnityEngine;

//传送点模型
public class SceneTransferModel : SceneBaseModel
{
	[XMLPropertyAttribute("effectNamePath")]
	public string effectNamePath;

	[XMLPropertyAttribute("toMapId")]
	public uint toMapId;

	[XMLPropertyAttribute("toPointID")]
	public uint toPointID;

	[XMLPropertyAttribute("collider_radius")]
	public float collider_radius;
}
