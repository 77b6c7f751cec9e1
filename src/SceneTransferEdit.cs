/*
 * Holds transfer point data: an effect path, a destination point and a map. It requires a
 * SphereCollider and a Rigidbody.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class SceneTransferEdit : BaseSceneEdit
{
    public string effectNamePath;
    public string toPointID;
    public string toMapId = "";

}
