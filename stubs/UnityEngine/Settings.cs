// Stand-in for Unity's quality settings, screen and profiler: plain values; the profiler reads this process's memory.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int _level = 3;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Profiler
    {
        public static bool enabled { get; set; }

        public static uint GetTotalReservedMemory()
        {
            return (uint)System.Math.Min(uint.MaxValue, System.Diagnostics.Process.GetCurrentProcess().WorkingSet64);
        }
    }
}
