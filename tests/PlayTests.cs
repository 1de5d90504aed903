// A mission played as the player plays it: aimed by dragging and zooming, shot through the real camera, won or lost.
using jalriNor.Cs;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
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
                Assert.IsType<Mission1Fire>(SniperTutorialManager.Instance.CurrentTutorial);
                game.Do("click play_01_firebtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is WinState && NGUIManager.Instance.CurrentState.IsAvailable, 20f));
                Assert.Equal(ManState.Dead, target.fsmMachine.CurrentEnum);
                Assert.Equal(1, Singleton<GameContext>.Instance.og_kill_target_count);
                Assert.Equal(gold + 200, GameData.Instance.GetItemInfo(GameData.ID_GOLDS).count);
                Assert.True(GameData.Instance.GetMissionInfo("MissionInfo_01").is_done);
                Assert.Contains("win_01_nub201 \"200\"", game.Do("screen"));
            }
        }
    }
}
