// Engine stand-in: TEMPORARY placeholder for Material until the rendering part provides it (delete on merge).
namespace UnityEngine
{
    public class Material : Object { }
}
