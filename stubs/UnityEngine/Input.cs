// Stand-in for Unity's Input, fed by the console player: a key is down in one frame and up in the next.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<KeyCode> pressQueue = new List<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>The player's key press: down in the next frame, released in the frame after.</summary>
        public static void QueuePress(KeyCode key) { pressQueue.Add(key); }

        internal static void Reset()
        {
            down.Clear(); up.Clear(); pressQueue.Clear();
        }

        internal static void BeginFrame()
        {
            up.Clear();
            foreach (var key in down) up.Add(key);
            down.Clear();
            foreach (var key in pressQueue) down.Add(key);
            pressQueue.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27, F = 102
    }
}
