// Stand-in for Unity's SystemInfo: reports this machine.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
