// Stand-in for UnityEngine.Sprite (engine stand-in): a blank placeholder that carries only its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
