// Stand-in for Unity's Input: one touch sent by the host, seen during the next frame.
namespace UnityEngine
{
    public static class Input
    {
        static bool pending;
        static bool down;

        /// <summary>Host call: GetMouseButtonDown(0) is true during the next frame run.</summary>
        public static void Tap()
        {
            pending = true;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        /// <summary>Called by the player loop at the start of each frame.</summary>
        internal static void BeginFrame()
        {
            down = pending;
            pending = false;
        }
    }
}
