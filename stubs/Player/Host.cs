// Stand-in for the Unity player (host): loads scenes from the scene table, runs frames and takes the typed
// commands of the README (clicks, drags, keys, waits, screen, add) as a player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngineInternal;

namespace Player
{
    public class Host
    {
        /// <summary>The scene table: the views each scene holds that no code creates (none in the terrain scene
        /// that DownloadTest loads).</summary>
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
        {
            { "Loading", new[] { "_Global" } },
            { "Main", new[] { "_GunCameraParent" } },
            { "Playing", new[] { "_GameManager", "InputPlayerController", "_BulletRecycle", "_EffectManager" } },
            { "Terrain_City_2-City_1", new string[0] },
        };

        readonly string dataDir;
        readonly string saveDir;

        public Host(string dataDir, string saveDir)
        {
            this.dataDir = dataDir;
            this.saveDir = saveDir;
        }

        /// <summary>The device that SystemInfo reports, as "PROCESSORS,MEMORY_MB"; null for this machine.</summary>
        public static void SetDevice(string device)
        {
            var figures = device == null ? new[] { "0", "0" } : device.Split(',');
            World.DeviceProcessors = int.Parse(figures[0], CultureInfo.InvariantCulture);
            World.DeviceMemory = int.Parse(figures[1], CultureInfo.InvariantCulture);
        }

        public static string FindDataDir(string start)
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Resources"))) return dir.FullName;
            throw new DirectoryNotFoundException("no Resources/ folder above " + start);
        }

        public void Start()
        {
            World.Reset(dataDir, saveDir);
            World.SceneBuilder = BuildScene;
            World.LoadLevelNow("Loading");
        }

        static void BuildScene(string name)
        {
            string[] views;
            if (!Scenes.TryGetValue(name, out views)) throw new ArgumentException("no scene " + name);
            foreach (var view in views)
            {
                var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(view, typeof(GameObject)));
                go.name = view.Substring(view.LastIndexOf('/') + 1);
            }
        }

        public void Frame()
        {
            while (WorkersBusy()) System.Threading.Thread.Sleep(1);
            World.Frame();
        }

        /// <summary>Whether another thread of this process (the game's workers, a download, the runtime's own) is
        /// running or waiting on the disk, or work waits in the thread pool for a thread (the pool adds one only after
        /// a wall-clock delay when its threads are all blocked). A frame waits for them, so that virtual time never
        /// outruns work started before it, whatever the machine's speed or load.</summary>
        static bool WorkersBusy()
        {
            if (System.Threading.ThreadPool.PendingWorkItemCount > 0) return true;
            if (!Directory.Exists("/proc/self/task")) return false;
            var self = Path.GetFileName(File.ResolveLinkTarget("/proc/thread-self", false).FullName);
            foreach (var task in Directory.GetDirectories("/proc/self/task"))
            {
                string stat;
                try { stat = File.ReadAllText(Path.Combine(task, "stat")); } catch (IOException) { continue; }
                var state = stat[stat.LastIndexOf(')') + 2];
                if ((state == 'R' || state == 'D') && Path.GetFileName(task) != self) return true;
            }
            return false;
        }

        public void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameSeconds);
            for (int i = 0; i < frames && !World.Quitted; i++) Frame();
        }

        /// <summary>Runs one typed command; returns what it prints, or null once the run ends (quit, or the game quits).</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            var output = "";
            switch (parts[0])
            {
                case "quit": return null;
                case "wait":
                    float seconds;
                    if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs seconds\n";
                    RunSeconds(seconds);
                    return World.Quitted ? null : "";
                case "screen": return Screen();
                case "add":
                    if (parts.Length < 2) return "add needs a view or a component type\n";
                    output = Add(string.Join(" ", parts, 1, parts.Length - 1));
                    break;
                case "key":
                    KeyCode key;
                    if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out key)) return "no key the game reads is named " + (parts.Length < 2 ? "" : parts[1]) + "\n";
                    Input.QueuePress(key);
                    break;
                default:
                    output = Ui.Execute(parts, () => RunSeconds(0.1f));
                    break;
            }
            RunSeconds(0.2f);
            return World.Quitted ? null : output;
        }

        /// <summary>The editor's part of placing a script in a scene: instantiates the view of that name where one
        /// exists, else creates an active object carrying the component type of that name.</summary>
        string Add(string name)
        {
            if (File.Exists(Path.Combine(dataDir, "Resources", name + ".prefab")))
            {
                var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name, typeof(GameObject)));
                go.name = name.Substring(name.LastIndexOf('/') + 1);
                return "";
            }
            var type = TypeFinder.Find(name, typeof(Component));
            if (type == null || type.IsAbstract) return "no view or component named " + name + "\n";
            new GameObject(name).AddComponent(type);
            return "";
        }

        public string Screen()
        {
            var sb = new StringBuilder();
            sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
            var manager = (NGUIManager)UnityEngine.Object.FindObjectOfType(typeof(NGUIManager));
            var state = manager == null ? null : manager.CurrentState;
            sb.Append("ui state: ").Append(state == null ? "-" : state.Key()).Append('\n');
            sb.Append("time scale: ").Append(Time.timeScale.ToString(CultureInfo.InvariantCulture)).Append('\n');
            Ui.Describe(sb);
            sb.Append("scene objects:\n");
            Ui.DescribeScene(sb);
            return sb.ToString();
        }
    }
}
