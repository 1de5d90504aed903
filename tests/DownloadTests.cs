// Downloads from the bundle server stand-in on a high-level device: the hero scene and the weapons' models at the
// main menu, a weapon's parts in the weapon shop, a mission pack with its map blocks, a file that fails its MD5, and
// one file's download as its server answers it: without a length, cut short, or again onto a file already there.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using jalriNor.Excel;
using jalriNor.Net;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests run a Game on the High device and drive it by clicks, waiting with RunUntil up to
    /// a limit for the downloads to end. AtDowntown prepares save data before the host starts, then
    /// walks the menus to one mission. The single-file tests point the global web proxy at a
    /// one-shot loopback server from AnswerOnce, so SingleDownloader meets whatever answer that
    /// server is given. DownloadOne puts the proxy back afterwards.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Device description passed to each Game here that needs the high-level device.
        /// </summary>
        const string High = "4,3072";

        [Fact]
        public void HeroSceneAndWeaponModelsDownloadAndStandBehindTheMainMenu()
        {
            using (var game = Game.AtMainMenu(High))
            {
                Assert.True(game.RunUntil(() => WeaponDetailHolder.sSceneManGo != null && WeaponDetailHolder.sSceneManGo.activeSelf, 30));
                // The equipped weapon's bundle must have finished downloading before the model
                // checks below.
                Assert.True(game.RunUntil(() => AssetBundleLoader.Instance.Downloaded(WeaponDetailHolder.sWeaponInfo.asName), 30));
                // Going right and back left shows the same weapon again, now drawn from its
                // downloaded bundle.
                game.Do("click main_right");
                game.Do("click main_left");
                // The weapon is an instance of its bundle model, hung on the hero's right-hand
                // bone in the downloaded scene.
                Assert.Equal(WeaponDetailHolder.sWeaponInfo.model_id + "_asl(Clone)", WeaponDetailHolder.sWeaponGo.name);
                Assert.Equal("Dummy002 R", WeaponDetailHolder.sWeaponGo.transform.parent.name);
            }
        }

        [Fact]
        public void WeaponShopDownloadsAWeaponsPartsOntoTheGunItShowsAndLeavesNoneBehind()
        {
            using (var game = Game.AtMainMenu(High))
            {
                game.Do("click main_weaponbutton");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WeaponTypeState && NGUIManager.Instance.CurrentState.IsAvailable, 5));
                game.Do("click weapon_01_btn14");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WeaponSelectState && NGUIManager.Instance.CurrentState.IsAvailable, 5));
                game.Do("click weaponshop_01_arrow01");
                Assert.Equal("WeaponInfo_02", WeaponDetailHolder.sWeaponInfo.ID);
                // The arrow selects WeaponInfo_02, and the next RunUntil waits for its downloaded
                // gun model to replace the one shown.
                Assert.True(game.RunUntil(() => WeaponDetailHolder.sWeaponGo.name == "sniper_rifle_02_all_asl(Clone)", 30));
                // Muzzle and scope come as separate bundles and must end up as children of the
                // gun.
                Assert.True(game.RunUntil(() => WeaponDetailHolder.sWeaponGo.transform.Find("sniper_muzzle_02_asl(Clone)") != null
                                              && WeaponDetailHolder.sWeaponGo.transform.Find("sniper_scope_02_asl(Clone)") != null, 5));
                // The guns drawn before it, on the downloads that came first, left none of their parts behind.
                Assert.DoesNotContain("\nsniper_muzzle_02_asl(Clone)", game.Do("screen"));
            }
        }

        [Fact]
        public void ABundleReleasedLoadsAgain()
        {
            using (var game = new Game(start: false))
            {
                Directory.CreateDirectory(DownloadManager.DIR);
                // Copying the bundle straight into the download folder lets the loader find it
                // without any download.
                File.Copy(Path.Combine(BundleServer.Server.FindRoot(), "v2/ResourcesBundles/sniper_scope_02_asl.assetbundle"), DownloadManager.DIR + "sniper_scope_02_asl.assetbundle");
                var loader = AssetBundleLoader.Instance;
                var events = new List<AssetBundleEvent>();
                loader.LoadByName<GameObject>("sniper_scope_02_asl", (e, data) => events.Add(e));
                Assert.True(game.RunUntil(() => events.Count == 1, 5));
                // After Release, the same name must load afresh rather than fail or stay
                // unanswered. Both callbacks report Loaded, and the second load still yields the
                // asset.
                loader.Release("sniper_scope_02_asl");
                loader.LoadByName<GameObject>("sniper_scope_02_asl", (e, data) => events.Add(e));
                Assert.True(game.RunUntil(() => events.Count == 2, 5));
                Assert.Equal(new[] { AssetBundleEvent.Loaded, AssetBundleEvent.Loaded }, events);
                Assert.NotNull(loader.GetAssetBundleData("sniper_scope_02_asl").assetBundle.Load("sniper_scope_02_asl"));
            }
        }

        /// <summary>The mission screen on Downtown's first mission, its group unlocked by the missions done before.</summary>
        static Game AtDowntown()
        {
            var game = new Game(start: false, device: High);
            // The missions are marked done in game.db before the host starts. GameData.Clear makes
            // the started game read that data afresh, so Downtown's group is unlocked.
            GameData.WorkaroundNewGenerator();
            foreach (var id in new[] { "MissionInfo_01", "MissionInfo_02", "MissionInfo_03" })
            {
                var done = GameData.Instance.GetMissionInfo(id);
                done.is_done = true;
                GameData.Instance.Update(done);
            }
            GameData.Clear();
            game.Host.Start();
            Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is MainState && NGUIManager.Instance.CurrentState.IsAvailable));
            game.Do("click main_playbutton");
            Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is MissionState && NGUIManager.Instance.CurrentState.IsAvailable, 5));
            game.Do("click mission_snipermissonicon");
            // The sniper mission icon selects Downtown's first mission, whose pack is not yet
            // downloaded.
            Assert.Equal("MissionInfo_07", NGUIManager.Instance.GetState<MissionState>().missionInfo.ID);
            return game;
        }

        static string StartLabel()
        {
            return GameObject.Find("mission_startlabel").GetComponent<UILabel>().text;
        }

        [Fact]
        public void MissionPackDownloadsPassesItsMd5AndItsMissionPlaysOnItsBlocks()
        {
            using (var game = AtDowntown())
            {
                // Before the pack is present, the start button offers a download.
                Assert.Equal("DOWNLOAD", StartLabel());
                UICamera.Click(GameObject.Find("mission_startbutton"));
                Assert.True(NGUIManager.Instance.GetState<MissionState>().missionInfo.IsDownloading());
                // The label turning to START marks the pack as downloaded and checked.
                Assert.True(game.RunUntil(() => StartLabel() == "START", 30));
                Assert.True(AssetBundleLoader.Instance.Downloaded("Downtown"));
                // Lets a little virtual time pass before the next click.
                game.Host.RunSeconds(0.2f);
                game.Do("click mission_startbutton");
                // The level loads only once the district holds Downtown's map block, so the
                // mission plays on the downloaded blocks.
                Assert.True(game.RunUntil(() => Application.loadedLevelName == "Playing" && SceneMapDistrict.Instance.transform.Find("downtown_02") != null, 30));
                Assert.Equal("Playing", Application.loadedLevelName);
            }
        }

        [Fact]
        public void FileThatFailsItsMd5IsDeletedAndTheDownloadIsOfferedAgain()
        {
            using (var game = AtDowntown())
            {
                // An all-zero expected MD5 cannot match the real file, so the finished download
                // must fail its check.
                AssetBundleLoader.Instance.GetAssetBundleData("Downtown").md5 = "00000000000000000000000000000000";
                game.Do("click mission_startbutton");
                var downloader = NGUIManager.Instance.GetState<MissionState>().missionInfo.downloaders[0];
                Assert.True(game.RunUntil(() => downloader.CurrentState == State.ErrorMd5, 30));
                // The failed file is removed from the download folder, not kept or put in place.
                Assert.Empty(Directory.GetFiles(DownloadManager.DIR, "Downtown*"));
                game.Host.RunSeconds(0.2f);
                Assert.Equal("DOWNLOAD", StartLabel());
                game.Do("click mission_startbutton");
                // The level stays Main, so the click started a new download rather than the
                // mission.
                Assert.Equal("Main", Application.loadedLevelName);
            }
        }

        /// <summary>Downloads one file to the download folder, through a proxy at the given port when one is named, and
        /// runs until the downloader reports its end.</summary>
        static SingleDownloader DownloadOne(Game game, string name, string md5, int proxyPort = 0)
        {
            var proxy = WebRequest.DefaultWebProxy;
            // Sends every web request through the loopback port, so the downloader reaches the
            // AnswerOnce server whatever host its URL names.
            if (proxyPort != 0) WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + proxyPort);
            try
            {
                var downloader = new SingleDownloader(name, DownloadManager.DOWNLOAD_DIR + name, DownloadManager.DIR + name, md5);
                bool finished = false;
                downloader.Start(d => finished = true);
                Assert.True(game.RunUntil(() => finished, 30));
                return downloader;
            }
            finally
            {
                // The proxy is global. Restoring it in finally keeps a failed assertion from
                // redirecting later tests' requests.
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        /// <summary>A server on this machine that answers one request with the given head and body and then closes the
        /// connection; returns its port.</summary>
        static int AnswerOnce(string head, string body)
        {
            // Port 0 lets the system choose a free port, read back after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var request = "";
                    var buffer = new byte[4096];
                    // Reads until the blank line ending the request head. The head's content is
                    // ignored, and a read of 0 means the client closed first.
                    while (!request.Contains("\r\n\r\n"))
                    {
                        int read = stream.Read(buffer, 0, buffer.Length);
                        if (read == 0) break;
                        request += Encoding.ASCII.GetString(buffer, 0, read);
                    }
                    // Connection: close tells the client the server ends the connection after this
                    // answer.
                    var answer = Encoding.ASCII.GetBytes(head + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(answer, 0, answer.Length);
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void FileServedWithoutALengthIsDownloadedWhole()
        {
            using (var game = new Game(start: false, device: High))
            {
                const string body = "AssetBundle\n0123456789abcdef\n";
                // Chunked body trace: the body is 29 characters, so its chunk starts with "1d",
                // followed by the body and then the zero-length chunk that ends it. There is no
                // Content-Length, so the downloader must rely on the chunks to know the end.
                var port = AnswerOnce("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked", body.Length.ToString("x") + "\r\n" + body + "\r\n0\r\n\r\n");
                var downloader = DownloadOne(game, "Chunked.assetbundle", "", port);
                Assert.Equal(State.Completed, downloader.CurrentState);
                Assert.Equal(body, File.ReadAllText(DownloadManager.DIR + "Chunked.assetbundle"));
            }
        }

        [Fact]
        public void FileCutShortIsAnErrorAndIsNotPutInPlace()
        {
            using (var game = new Game(start: false, device: High))
            {
                // The head promises 100 bytes, but only 12 arrive before the connection closes.
                var port = AnswerOnce("HTTP/1.1 200 OK\r\nContent-Length: 100", "AssetBundle\n");
                var downloader = DownloadOne(game, "Short.assetbundle", "", port);
                Assert.Equal(State.Error, downloader.CurrentState);
                // The cut-short file must not appear under its final name in the download folder.
                Assert.Empty(Directory.GetFiles(DownloadManager.DIR, "Short*"));
            }
        }

        [Fact]
        public void FileDownloadedAgainOntoItsValidCopyCompletes()
        {
            using (var game = new Game(start: false, device: High))
            {
                // The MD5 is taken from the server's own copy, so the downloaded file can pass its
                // check.
                var md5 = SingleDownloader.GetMd5Hash(Path.Combine(BundleServer.Server.FindRoot(), "v2", "ResourcesBundles", "Downtown.assetbundle"));
                Assert.Equal(State.Completed, DownloadOne(game, "Downtown.assetbundle", md5).CurrentState);
                // The second download lands on the valid copy left by the first and must still
                // complete and match.
                var again = DownloadOne(game, "Downtown.assetbundle", md5);
                Assert.Equal(State.Completed, again.CurrentState);
                Assert.True(again.IsMatchMd5());
            }
        }
    }
}
