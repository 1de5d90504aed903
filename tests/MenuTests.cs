// The menu screens: missions, their recommendations and the weapon screens, driven as the player drives them.
using System;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Legion;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a Game at a menu, drives it with `game.Do` commands such as "click
    /// &lt;widget&gt;" or "wait 1", and uses `game.RunUntil(condition, limit)` to wait until
    /// NGUIManager's current state is the expected screen and reports it is available before acting
    /// again. Values such as the kill total, mission completion or a weapon's upgrade level are set
    /// directly on the GameContext, GameData and NGUIManager singletons, and their effect is then
    /// read back after the clicks. AtBlackOps is the setup for the two recommendation tests: it
    /// marks one mission done, opens the mission screen and selects the black ops type.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void QuitOnTheMainMenuEndsTheRun()
        {
            using (var game = Game.AtMainMenu())
            {
                // No widget is clicked here: the test expects this call alone to bring up the quit
                // screen within the limit of 5.
                Singleton<DoodleLegion>.Instance.UILast();
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is QuitState && NGUIManager.Instance.CurrentState.IsAvailable, 5));
                // A null reply from `Do` after the confirm click is what this test takes as the
                // run having ended.
                Assert.Null(game.Do("click quit_yes"));
            }
        }

        [Fact]
        public void LevelButtonOpensPlayerInfoWhereADoneAchievementPaysOnce()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                // The kill total is seeded before the player info screen opens, so the achievement
                // behind the third gold button counts as done.
                Singleton<GameContext>.Instance.st_enemy_killed_total = 10;
                game.Do("click main_levelbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is PlayerInfoState && manager.CurrentState.IsAvailable, 5));
                game.Do("click playerinfo_btn07");
                var gold = GameData.Instance.GetItemInfo(GameData.ID_GOLDS);
                var before = gold.count;
                game.Do("click achieve_goldbtn03");
                Assert.True(game.RunUntil(() => manager.CurrentState is RewardState && manager.CurrentState.IsAvailable, 5));
                // The 200 gold must already be paid by the time the reward screen is available,
                // not after it closes.
                Assert.Equal(before + 200, gold.count);
                game.Do("click reward_okbtn");
                Assert.True(game.RunUntil(() => manager.CurrentState is PlayerInfoState && manager.CurrentState.IsAvailable, 5));
                // The second click on the same gold button must leave the count at `before + 200`,
                // so a done achievement pays only once.
                game.Do("wait 1");
                game.Do("click achieve_goldbtn03");
                Assert.Equal(before + 200, gold.count);
            }
        }

        [Fact]
        public void TheDailyDrawCanGiveEachDailyMission()
        {
            using (var game = Game.AtMainMenu())
            {
                // A sorted set drops repeated names and iterates alphabetically, so the final
                // comparison holds whatever order the draws came in.
                var drawn = new SortedSet<string>();
                for (int i = 0; i < 40; i++)
                {
                    // A new save draws its daily mission when the first screen asks for it.
                    Singleton<GameContext>.Instance.SetKvPref<string>(GameContext.DAILY_MISSION, string.Empty);
                    drawn.Add(GameData.Instance.GetDailyMission().name);
                }
                // The set must hold exactly these two names: a third mission name, or one of these
                // never drawn, fails the test.
                Assert.Equal(new[] { "Daily hunt", "Daily patrol" }, drawn);
            }
        }

        [Fact]
        public void ALockedMissionTypeOrMissionCannotBeChosen()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                game.Do("click main_playbutton");
                // Clicks are sent only once the manager is also unlocked, as well as the screen
                // being available.
                Assert.True(game.RunUntil(() => manager.CurrentState is MissionState && manager.CurrentState.IsAvailable && !manager.IsLocked, 5));
                game.Do("click mission_blackopsicon");
                game.Do("click mission_assaultmissonicon");
                game.Do("click mission_missionright");
                // On this save, neither icon click changes the selected mission, and the arrow
                // click does not move past `MissionInfo_01` either.
                Assert.Equal("MissionInfo_01", manager.GetState<MissionState>().missionInfo.ID);
            }
        }

        [Fact]
        public void TheUpgradeTutorialFollowsThePartTutorial()
        {
            using (var game = Game.AtDailyBonus())
            {
                var manager = NGUIManager.Instance;
                game.Do("click dailybonus_01_close");
                Assert.True(game.RunUntil(() => manager.CurrentState is MainState && manager.CurrentState.IsAvailable, 5));
                game.Do("click main_frame");
                Assert.True(game.RunUntil(() => SniperTutorialManager.Instance.CurrentTutorial is WeaponPartClick, 5));
                game.Do("click upgrade_01_bg_magazine");
                // No wait comes before this check, so the tutorial must advance within the click
                // itself.
                Assert.IsType<WeaponPartUpgradeClick>(SniperTutorialManager.Instance.CurrentTutorial);
            }
        }

        /// <summary>The mission screen on the black ops mission, the pistol mission before it won.</summary>
        static NGUIManager AtBlackOps(Game game)
        {
            var manager = NGUIManager.Instance;
            GameData.Instance.GetMissionInfo("MissionInfo_05").is_done = true;
            game.Do("click main_playbutton");
            Assert.True(game.RunUntil(() => manager.CurrentState is MissionState && manager.CurrentState.IsAvailable && !manager.IsLocked, 5));
            game.Do("click mission_blackopsicon");
            return manager;
        }

        [Fact]
        public void RecommendationsUpgradeOpensTheUpgradeScreenOnTheMissingPart()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = AtBlackOps(game);
                game.Do("click mission_startbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is RecommendState && manager.CurrentState.IsAvailable, 5));
                var mission = manager.GetState<MissionState>();
                // `Check` returns the name of the weapon part that the test expects the upgrade
                // screen to highlight.
                var part = mission.weaponInfo.Check(mission.recommendInfos);
                game.Do("click recommend_01_upgradebtn");
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponUpgradeState && manager.CurrentState.IsAvailable, 5));
                // This turns a part name into its panel style number, 1 to 4. For example, "scope"
                // is at index 2, which gives style 3 and the path
                // `upgrade_01_panelstyle03/upgrade_01_bg_scope`.
                var style = Array.IndexOf(new[] { "muzzle", "body", "scope", "magazine" }, part) + 1;
                var button = manager.GetState<WeaponUpgradeState>().GetCompHolder("upgrade_01panel")
                    .GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle0" + style + "/upgrade_01_bg_" + part);
                Assert.Equal("btn_03_P", button.spriteName);
            }
        }

        [Fact]
        public void RecommendationsPassOverAPartAtItsHighestLevel()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = AtBlackOps(game);
                var weapon = manager.GetState<MissionState>().weaponInfo;
                // The last index of `muzzleUpgrades` is the muzzle's highest level.
                weapon.partMuzzleLevel = weapon.muzzleUpgrades.Count - 1;
                GameData.Instance.WeaponInfoCalc(weapon);
                // `WeaponInfoCalc` has already recomputed the weapon for the new level, so a value
                // one above the current damage leaves the first recommendation unmet.
                manager.GetState<MissionState>().recommendInfos[0].value = weapon.GetDamageCurrent() + 1;
                game.Do("click mission_startbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is RecommendState && manager.CurrentState.IsAvailable, 5));
                game.Do("click recommend_01_upgradebtn");
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponUpgradeState && manager.CurrentState.IsAvailable, 5));
                var panel = manager.GetState<WeaponUpgradeState>().GetCompHolder("upgrade_01panel");
                // With the muzzle already at its top, the highlight must go to the body button in
                // style 02 instead.
                Assert.NotEqual("btn_03_P", panel.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle01/upgrade_01_bg_muzzle").spriteName);
                Assert.Equal("btn_03_P", panel.GetComponent<UISprite>("upgrade_01_panel01/upgrade_01_panelstyle02/upgrade_01_bg_body").spriteName);
            }
        }
    }
}
