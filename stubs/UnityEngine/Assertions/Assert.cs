// Stand-in for UnityEngine.Assertions (Assert). The game imports the namespace (MovementObserver)
// but calls nothing from it.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
