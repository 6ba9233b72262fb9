// Stand-in for UnityEngine.Input, Touch and TouchPhase (engine stand-in): no real devices; the state is set by the
// driver (StandInKey, StandInTouches, mousePosition); key down/up edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static int s_edgeFrame = -1;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return StandInTouches ?? new Touch[0]; } }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool anyKey { get { return s_held.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { Expire(); return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { Expire(); return s_up.Contains(key); }

        /// <summary>Driver: the touches the game sees (null = none).</summary>
        public static Touch[] StandInTouches { get; set; }

        /// <summary>Driver: presses or releases a key; GetKeyDown/GetKeyUp see it during the next frame.</summary>
        public static void StandInKey(KeyCode key, bool pressed)
        {
            Expire();
            if (pressed && s_held.Add(key)) s_down.Add(key);
            if (!pressed && s_held.Remove(key)) s_up.Add(key);
            s_edgeFrame = Time.frameCount + 1;
        }

        static void Expire()
        {
            if (Time.frameCount > s_edgeFrame) { s_down.Clear(); s_up.Clear(); }
        }
    }
}
