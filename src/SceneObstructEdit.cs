/*
 * An empty marker component; Unity adds a BoxCollider to any object it is attached to.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]//强制依赖组件
public class SceneObstructEdit :MonoBehaviour {

}
