// Test helper: one run of the game as the console player runs it, in a fresh temporary save folder, with the
// game's static singletons and caches put back as a fresh process would have them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using jalriNor.Cs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        public readonly Player.Host Host;
        public readonly string SaveDir;

        /// <summary>The bundle server stand-in, which the game reaches as its HTTP proxy, as the README's start does.</summary>
        static Game()
        {
            var bundles = new BundleServer.Server(BundleServer.Server.FindRoot(), 0);
            bundles.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + bundles.Port);
        }

        /// <summary>Starts the game as the player does, or, without start, only gives the engine its folders; the
        /// device is a mid-level one unless another is named, whatever machine runs the test.</summary>
        public Game(bool start = true, string saveDir = null, string device = "2,2048")
        {
            Player.Host.SetDevice(device);
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Statics.Reset();
            var dataDir = Player.Host.FindDataDir(AppContext.BaseDirectory);
            Host = new Player.Host(dataDir, SaveDir);
            UnityEngineInternal.World.Reset(dataDir, SaveDir);
            // The download folder lies in the save folder, as a fresh process works it out.
            jalriNor.Net.DownloadManager.DIR = DoodlePlatform.GetStorageRoot() + "/SniperKiller/Downloads/";
            if (start) Host.Start();
        }

        /// <summary>Starts the game and runs it until the main menu is up.</summary>
        public static Game AtMainMenu(string device = "2,2048")
        {
            var game = new Game(device: device);
            Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is MainState && NGUIManager.Instance.CurrentState.IsAvailable, 60f));
            return game;
        }

        /// <summary>Starts a mission from the mission screen as a player who has won the missions before it (and whose
        /// daily mission it is, for a daily one): its district by the arrow, its type's button, its place in the list,
        /// start (first a download, for a pack not yet downloaded); runs until the player stands at his vantage point
        /// with the HUD open.</summary>
        public static Game InMission(string missionId, string device = "2,2048")
        {
            var game = AtMainMenu(device);
            var mission = GameData.Instance.GetMissionInfo(missionId);
            if (mission.type == 4) Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.DAILY_MISSION, missionId);
            foreach (var m in GameData.Instance.GetMissionInfos().ToArray())
                if (m.mission_order < mission.mission_order) { m.is_done = true; GameData.Instance.Update(m); }
            Func<bool> ready = () => !NGUIManager.Instance.IsLocked && NGUIManager.Instance.CurrentState.IsAvailable;
            game.Do("click main_playbutton");
            Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is MissionState && ready(), 10f));
            var state = NGUIManager.Instance.GetState<MissionState>();
            for (int i = 0; i < 3 && mission.mission_group != jalriNor.Excel.MissionInfo.GROUP_DAILY && state.missionGroupIndex < mission.mission_group - 1 && game.RunUntil(ready, 5f); i++)
                game.Do("click mission_arrowright");
            game.Do("click " + new[] { "", "mission_snipermissonicon", "mission_assaultmissonicon", "mission_pistolmissonicon", "mission_dailymissonicon", "mission_blackopsicon" }[mission.type]);
            var title = state.GetCompHolder("missionpanel").GetComponent<UILabel>("mission_detail/mission_panelmission/mission_title");
            for (int i = 0; i < 5 && title.text != mission.name && game.RunUntil(ready, 5f); i++) game.Do("click mission_missionright");
            Assert.True(game.RunUntil(ready, 5f));
            if (!state.missionInfo.IsDownloaded())
            {
                game.Do("click mission_startbutton");
                Assert.True(game.RunUntil(() => state.missionInfo.IsDownloaded() && ready(), 30f));
            }
            // GameManager takes no ending in the first seven seconds since the start; no player ends a mission so soon.
            game.RunUntil(() => Time.realtimeSinceStartup > 7f, 7f);
            game.Do("click mission_startbutton");
            Assert.True(game.RunUntil(() => Application.loadedLevelName == "Playing" && GameManager.Instance.playerController.aimPosition != null, 60f));
            game.Host.RunSeconds(3f);
            Assert.False(NGUIManager.Instance.IsLocked);
            return game;
        }

        /// <summary>Drags the view so that the shot's ray points at the point (the drag turns the view by a share of
        /// the real camera's field of view, as PlayingState and the player work it out), then lets the camera settle.</summary>
        public void AimAt(Vector3 point)
        {
            var player = GameManager.Instance.playerController;
            var dir = point - player.transform.position;
            double yaw = Math.Atan2(dir.x, dir.z) * 180 / Math.PI, pitch = -Math.Atan2(dir.y, Math.Sqrt(dir.x * dir.x + dir.z * dir.z)) * 180 / Math.PI;
            float degreesPerPixel = 20f / Screen.dpi * (player.realCamera.fieldOfView / 24f - 0.033f);
            var dx = ((yaw - player.viewLocalEuler.y) / degreesPerPixel).ToString(System.Globalization.CultureInfo.InvariantCulture);
            var dy = ((player.viewLocalEuler.x - pitch) / degreesPerPixel).ToString(System.Globalization.CultureInfo.InvariantCulture);
            Do("drag playing_rotateview " + dx + " " + dy);
            Host.RunSeconds(1f);
        }

        /// <summary>Starts the game of a player who has done the main menu's first tutorial, and runs it until the
        /// daily bonus it then opens is up.</summary>
        public static Game AtDailyBonus()
        {
            var game = new Game(start: false);
            PlayerPrefs.SetInt("T_MainPlay", 1);
            PlayerPrefs.Save();
            game.Host.Start();
            Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is DailyState && NGUIManager.Instance.CurrentState.IsAvailable, 60));
            return game;
        }

        /// <summary>Runs frames until the condition holds, at most for the given virtual seconds.</summary>
        public bool RunUntil(Func<bool> condition, float seconds = 60f)
        {
            for (float t = 0; t < seconds; t += Time.FrameSeconds)
            {
                if (condition()) return true;
                Host.Frame();
            }
            return condition();
        }

        public string Do(string command) { return Host.Execute(command); }

        static readonly TextWriter stderr = Console.Error;

        /// <summary>The log lines (standard error, where the player writes them) from now until the game ends.</summary>
        public StringWriter CaptureLog()
        {
            var log = new StringWriter();
            Console.SetError(log);
            return log;
        }

        public void Dispose()
        {
            Console.SetError(stderr);
            GameData.Clear();
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }
    }

    /// <summary>The game's statics as a fresh process has them: each put back to its value before the first run,
    /// collections to their first contents.</summary>
    static class Statics
    {
        static List<KeyValuePair<FieldInfo, object>> initial;

        static IEnumerable<FieldInfo> Fields()
        {
            var assembly = typeof(GameData).Assembly;
            var types = new List<Type>(assembly.GetTypes());
            foreach (var type in assembly.GetTypes())
                for (var b = type.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == assembly && !types.Contains(b)) types.Add(b);
            foreach (var type in types)
            {
                if (type.ContainsGenericParameters) continue;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
            }
        }

        static object Contents(object value)
        {
            if (value is IDictionary) return new Hashtable((IDictionary)value);
            if (value is IList && !(value is Array)) return new ArrayList((IList)value);
            return value;
        }

        public static void Reset()
        {
            if (initial == null)
            {
                initial = new List<KeyValuePair<FieldInfo, object>>();
                foreach (var f in Fields()) initial.Add(new KeyValuePair<FieldInfo, object>(f, Contents(f.GetValue(null))));
            }
            foreach (var pair in initial)
            {
                var f = pair.Key;
                var value = f.GetValue(null);
                if (pair.Value is Hashtable)
                {
                    ((IDictionary)value).Clear();
                    foreach (DictionaryEntry entry in (Hashtable)pair.Value) ((IDictionary)value).Add(entry.Key, entry.Value);
                }
                else if (pair.Value is ArrayList)
                {
                    ((IList)value).Clear();
                    foreach (var item in (ArrayList)pair.Value) ((IList)value).Add(item);
                }
                else if (!f.IsInitOnly && (pair.Value == null || pair.Value is string || pair.Value.GetType().IsValueType)) f.SetValue(null, pair.Value);
            }
        }
    }
}
