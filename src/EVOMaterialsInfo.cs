/*
 * Component on a unit's model that lists the extra materials its renderers take while the unit
 * evolves. HasMaterial tells one of them from the unit's own materials, also when the renderer
 * hands back its own copy (named "... (Instance)").
 */
using UnityEngine;

public class EVOMaterialsInfo : MonoBehaviour
{
    public Material[] materials;

    public bool HasMaterial(Material material)
    {
        if (materials == null || material == null)
        {
            return false;
        }
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i] == null)
            {
                continue;
            }
            if (materials[i] == material || material.name == materials[i].name + " (Instance)")
            {
                return true;
            }
        }
        return false;
    }
}
