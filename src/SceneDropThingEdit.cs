/*
 * Marks a drop item by id and renames its GameObject from that id.
 */
using UnityEngine;

public class SceneDropThingEdit : BaseSceneEdit {
    public int id;

    public void UpdateName()
    {
        gameObject.name = "掉落物_" + id;
    }
}
