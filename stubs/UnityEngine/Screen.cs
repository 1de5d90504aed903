// Stand-in for Unity's Screen: a landscape phone screen of 800 x 480 at 240 dpi.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static float dpi { get { return 240f; } }
    }
}
