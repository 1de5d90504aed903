/*
 * The device's level, worked out once from its processors and memory: high from four processors
 * and 3 GB, mid from two processors and 1 GB, low below that.
 */
using UnityEngine;

namespace jalriNor.Unity
{
    public static class SysInfoManager
    {
        private static int sLevel = -1;

        private static int Level
        {
            get
            {
                if (sLevel < 0)
                {
                    int processors = SystemInfo.processorCount;
                    int memory = SystemInfo.systemMemorySize;
                    sLevel = processors >= 4 && memory >= 3072 ? 2 : processors >= 2 && memory >= 1024 ? 1 : 0;
                }
                return sLevel;
            }
        }

        public static bool IsSysLevelHigh
        {
            get { return Level == 2; }
        }

        public static bool IsSysLevelMid
        {
            get { return Level == 1; }
        }

        public static bool IsSysLevelHighOrMid
        {
            get { return Level >= 1; }
        }
    }
}
