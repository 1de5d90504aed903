// A mission played as the player plays it: aimed by dragging and zooming, shot through the real camera, won or lost.
using jalriNor.Cs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads a mission with `Game.InMission`, finds men by spawn row ID through `Man`,
    /// aims with `AimAt` at a point 0.75 above a man's position or at his head transform, and fires
    /// with the fire button. It then waits for the win, lose, pause or playing screen. Results are
    /// read from GameContext counters, GameData items and missions, the mission timer,
    /// `Time.timeScale` and the text that `game.Do("screen")` returns. The view test fires a spawn
    /// trigger directly and follows the player controller's rotation frame by frame while the
    /// controller is disabled.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// The cast throws if the spawn item is not an AbsManController.
        /// </summary>
        static AbsManController Man(string spawnId)
        {
            return (AbsManController)SpawnManager.Instance.GetSpawnItem(spawnId);
        }

        [Fact]
        public void AShotThroughTheRealCameraKillsTheTargetAndTheWinScreenPaysTheReward()
        {
            using (var game = Game.InMission("MissionInfo_01"))
            {
                var gold = GameData.Instance.GetItemInfo(GameData.ID_GOLDS).count;
                game.Do("drag playing_zoom 0 100");
                Assert.True(game.RunUntil(() => SniperTutorialManager.Instance.CurrentTutorial is Mission1Aim, 5f));
                var target = Man("MissionInfo_01_SpawnInfo_002");
                game.AimAt(target.transform.position + new Vector3(0f, 0.75f, 0f));
                // No wait comes first here, so aiming alone must already advance the tutorial from
                // aiming to firing.
                Assert.IsType<Mission1Fire>(SniperTutorialManager.Instance.CurrentTutorial);
                var marker = SniperTutorialManager.Instance.target.GetComponent<UIAnchor>().relativeOffset;
                // The tutorial's target marker must be anchored near the horizontal centre and in
                // the upper half of the screen.
                Assert.InRange(marker.x, 0.45f, 0.55f);
                Assert.InRange(marker.y, 0.55f, 1f);
                game.Do("click play_01_firebtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WinState && NGUIManager.Instance.CurrentState.IsAvailable, 20f));
                Assert.Equal(ManState.Dead, target.fsmMachine.CurrentEnum);
                Assert.Equal(1, Singleton<GameContext>.Instance.og_kill_target_count);
                // The 200 gold paid here must match the "200" that the win screen shows at line
                // `win_01_nub201`.
                Assert.Equal(gold + 200, GameData.Instance.GetItemInfo(GameData.ID_GOLDS).count);
                Assert.True(GameData.Instance.GetMissionInfo("MissionInfo_01").is_done);
                Assert.Contains("win_01_nub201 \"200\"", game.Do("screen"));
            }
        }

        [Fact]
        public void DowntownsAssaultMissionDownloadsItsPackAndIsWonOnItsBlocks()
        {
            using (var game = Game.InMission("MissionInfo_08", "4,3072"))
            {
                // The `downtown_01` block must be present in the map before any shot is fired.
                Assert.NotNull(SceneMapDistrict.Instance.transform.Find("downtown_01"));
                var target = Man("MissionInfo_08_SpawnInfo_001");
                game.AimAt(target.transform.position + new Vector3(0f, 0.75f, 0f));
                game.Do("press play_01_firebtn01");
                game.Do("release play_01_firebtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WinState, 20f));
            }
        }

        [Fact]
        public void TheHostagesDeathLosesTheMission()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                var hostage = Man("MissionInfo_05_SpawnInfo_002");
                game.AimAt(hostage.transform.position + new Vector3(0f, 0.75f, 0f));
                game.Do("press play_01_firebtn01");
                // The button is still held while the hostage's death is awaited, so the shot must
                // leave on the press and not on the release.
                Assert.True(game.RunUntil(() => hostage.fsmMachine.CurrentEnum == ManState.Dead, 3f));
                game.Do("release play_01_firebtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is LoseState && NGUIManager.Instance.CurrentState.IsAvailable, 5f));
                // A hostage kill must add nothing to the target count and must leave the mission
                // not done.
                Assert.Equal(0, Singleton<GameContext>.Instance.og_kill_target_count);
                Assert.False(GameData.Instance.GetMissionInfo("MissionInfo_05").is_done);
            }
        }

        [Fact]
        public void AHeadShotCountsOnce()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                var target = Man("MissionInfo_05_SpawnInfo_001");
                game.AimAt(target.headTrans.position);
                game.Do("press play_01_firebtn01");
                game.Do("release play_01_firebtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WinState && NGUIManager.Instance.CurrentState.IsAvailable, 20f));
                var context = Singleton<GameContext>.Instance;
                // One head shot must raise each of the three counters by exactly one, so the kill
                // is not counted twice.
                Assert.Equal(1, context.og_headshot_count);
                Assert.Equal(1, context.st_headshot_total);
                Assert.Equal(1, context.og_kill_count);
            }
        }

        [Fact]
        public void AnAimPositionChangeTurnsTheViewTowardsTheTurnedVantagePointsHeading()
        {
            using (var game = Game.InMission("MissionInfo_Daily_05"))
            {
                SpawnManager.Instance.GetSpawnItem("MissionInfo_Daily_05_SpawnInfo_006").transform.eulerAngles = new Vector3(0f, 90f, 0f);
                var player = GameManager.Instance.playerController;
                // Firing spawn row 007's trigger directly starts the move to the vantage point
                // turned just above, without waiting for the mission to reach it.
                SpawnManager.Instance.OnTrigger(SpawnManager.Instance.GetSpawnItem("MissionInfo_Daily_05_SpawnInfo_007").spawnInfo);
                Assert.True(game.RunUntil(() => !player.enabled, 1f));
                var moving = player.transform.rotation;
                // While the controller is disabled, each frame's rotation is recorded, so `moving`
                // ends as the rotation on the move's last frame.
                Assert.True(game.RunUntil(() => { if (!player.enabled) moving = player.transform.rotation; return player.enabled; }, 5f));
                // The move's last frame already faces where the vantage point then sets the view.
                Assert.True((moving * Vector3.forward - player.transform.forward).magnitude < 0.1f);
            }
        }

        [Fact]
        public void PauseStopsTimeAndResumeRestartsIt()
        {
            using (var game = Game.InMission("MissionInfo_04"))
            {
                var timer = GameManager.Instance.timer;
                game.Do("click play_01_pause01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is PauseState && NGUIManager.Instance.CurrentState.IsAvailable, 5f));
                var paused = timer.CurrentTime;
                game.Host.RunSeconds(2f);
                // The wait runs even with `timeScale` at 0, and the timer must not advance during
                // it.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(paused, timer.CurrentTime);
                game.Do("click pause_startbutton");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is PlayingState && NGUIManager.Instance.CurrentState.IsAvailable, 5f));
                game.Host.RunSeconds(2f);
                Assert.Equal(1f, Time.timeScale);
                // Two seconds after resuming, the timer must have gained more than 1.5, which
                // leaves 0.5 of slack for frame timing.
                Assert.True(timer.CurrentTime > paused + 1.5f);
            }
        }

        [Fact]
        public void TheTimersEndLosesAndARetryPlaysAgainWithTheHud()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is LoseState && NGUIManager.Instance.CurrentState.IsAvailable, 100f));
                // The lose screen must come from running out of time, shown by at least 90 of
                // mission time used.
                Assert.True(Singleton<GameContext>.Instance.og_time_used >= 90);
                game.Do("click lose_01_restart");
                // Up to 60 is allowed for the "Playing" level to reload, the HUD state to return,
                // the timer to pass 0.5 and the manager to unlock.
                Assert.True(game.RunUntil(() => Application.loadedLevelName == "Playing" && NGUIManager.Instance.CurrentState is PlayingState
                    && GameManager.Instance.timer.CurrentTime > 0.5f && !NGUIManager.Instance.IsLocked, 60f));
                Assert.Contains("play_01_firebtn01 [play_01_firebtn01] (click)", game.Do("screen"));
                // The man is looked up only after the reload, so the test aims at the man of the
                // new run.
                var target = Man("MissionInfo_05_SpawnInfo_001");
                game.AimAt(target.transform.position + new Vector3(0f, 0.75f, 0f));
                game.Do("press play_01_firebtn01");
                Assert.True(game.RunUntil(() => target.fsmMachine.CurrentEnum == ManState.Dead, 3f));
            }
        }
    }
}
