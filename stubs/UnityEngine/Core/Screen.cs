// Engine stand-in: the screen (a size the host may change), the device and quality settings.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Always 96 here; Unity reports the display's real DPI.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return System.Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return "0000-" + System.Environment.MachineName; } }
        public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Fixed, as are the two memory sizes and the graphics device name; Unity reads them from
        /// the real hardware.
        /// </summary>
        public static string processorType { get { return "x86_64"; } }
        public static int processorCount { get { return System.Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "none"; } }
    }

    public static class QualitySettings
    {
        public static int currentLevel { get; private set; }
        public static void SetQualityLevel(int index) { currentLevel = index; }
    }
}
