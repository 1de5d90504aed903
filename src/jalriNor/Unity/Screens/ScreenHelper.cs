using UnityEngine;

namespace jalriNor.Unity.Screens
{
    public static class ScreenHelper
    {
        /// <summary>
        /// The screen's dots per inch; 160, Android's baseline, when the device does not tell.
        /// </summary>
        public static float GetDpi()
        {
            return Screen.dpi > 0 ? Screen.dpi : 160f;
        }
    }
}
