/*
 * Holds per-scene settings: a camera path string and the scene type.
 */
using UnityEngine;

public class SceneInfoEdit : MonoBehaviour
{
    public string lookCameraPath;
    public SceneType sceneType;   //场景类型
}
