// Stand-in for Unity's SystemInfo: reports this machine, or the device that the player was told of.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int processorCount
        {
            get { return UnityEngineInternal.World.DeviceProcessors > 0 ? UnityEngineInternal.World.DeviceProcessors : Environment.ProcessorCount; }
        }

        public static int systemMemorySize
        {
            get
            {
                return UnityEngineInternal.World.DeviceMemory > 0 ? UnityEngineInternal.World.DeviceMemory
                    : (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
            }
        }
    }
}
