// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (engine stand-in): stored values.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        /// <summary>Nothing is drawn, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
