// Stand-in for UnityEngine.Screen and UnityEngine.SleepTimeout (engine stand-in): a 1280x720 screen, stored settings.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
