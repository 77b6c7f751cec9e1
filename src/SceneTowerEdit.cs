/*
 * Adds nothing to SceneMonsterEdit; it only gives towers their own component type.
 */
using UnityEngine;

public class SceneTowerEdit : SceneMonsterEdit {
}
