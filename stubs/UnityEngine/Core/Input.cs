// Stand-in for UnityEngine.Input and Touch (engine stand-in): no real devices, so no key is held and nothing touches.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
