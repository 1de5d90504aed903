/*
 * The framework's log: debug, warning and error lines through Unity's Debug.
 */
using UnityEngine;

namespace jalriNor.Devs
{
    public static class Logger
    {
        public static void D(object message)
        {
            Debug.Log(message);
        }

        public static void W(object message)
        {
            Debug.LogWarning(message);
        }

        public static void E(object message)
        {
            Debug.LogError(message);
        }
    }
}
