/*
 * Collider entry of a scene object model (SceneBaseModel.collider), read from the scene data.
 * SceneBaseModel calls ParseProps after reading to convert the entry's text fields; nothing reads
 * a field of the collider, so there is nothing to convert.
 */
public class SceneColliderModel
{
    public void ParseProps()
    {
    }
}
