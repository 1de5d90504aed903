// Stand-in for Unity 4's Application: the data and save folders the player gives, and scene loading through the
// player's scene table; Quit ends the run, as the app ends on a device.
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; private set; }
        public static string persistentDataPath { get; private set; }
        public static string loadedLevelName { get; internal set; } = "";

        internal static void Reset(string data, string persistent)
        {
            dataPath = data;
            persistentDataPath = persistent;
            loadedLevelName = "";
            System.IO.Directory.CreateDirectory(persistent);
        }

        public static AsyncOperation LoadLevelAsync(string levelName) { return UnityEngineInternal.World.RequestLevel(levelName); }
        public static void Quit() { Debug.Log("Application.Quit"); UnityEngineInternal.World.Quitted = true; }
    }
}
