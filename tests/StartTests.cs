// The start: the loading screen, then the main menu, driven as the player drives it; scene components as the editor
// places them.
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Legion;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainMenuWithTheTopBarFilledFromTheData()
        {
            using (var game = Game.AtMainMenu())
            {
                Assert.Equal("Main", Application.loadedLevelName);
                // The run of one second lets the loading screen finish; GameObject.Find returns
                // only active objects, so the null check passes once the loading panel is inactive
                // or gone.
                game.Host.RunSeconds(1);
                Assert.True(GameObject.Find("mainpanel").activeInHierarchy);
                Assert.Null(GameObject.Find("loadingpanel"));
                // Do("screen") returns a text dump of the UI: the current state, label texts in
                // quotes, and clickable buttons marked "(click)".
                var screen = game.Do("screen");
                Assert.Contains("ui state: MainState", screen);
                Assert.Contains("main_gold_num \"" + GameData.Instance.GetItemInfo(GameData.ID_GOLDS).count + "\"", screen);
                Assert.Contains("main_playbutton [main_play] (click)", screen);
            }
        }

        [Fact]
        public void MainMenuShowsTheEquippedWeaponsItsTutorialAndTheOffersTimeLeft()
        {
            using (var game = Game.AtMainMenu())
            {
                var main = NGUIManager.Instance.GetState<MainState>();
                var name = main.GetCompHolder("main_weapon_detail").GetComponent<UILabel>("main_name");
                // The weapon type shown at the start is read from the static detail holder before
                // any click changes it.
                var type = WeaponDetailHolder.sWeaponInfo.type;
                game.Do("click main_right");
                // The right button moves to the next of the three types and wraps around; for
                // example, type 2 gives 2 % 3 + 1 = 3 and type 3 gives 1.
                Assert.Equal(GameData.Instance.GetEquipedWeaponInfo(type % 3 + 1).name, name.text);
                game.Do("click main_left");
                Assert.Equal(GameData.Instance.GetEquipedWeaponInfo(type).name, name.text);

                var pivot = GunCamera.Instance.target.parent;
                var turn = pivot.eulerAngles.y;
                // The camera's spin velocity is cleared, so the only turn the pivot makes comes
                // from the drag.
                GunCamera.Instance.velocity.y = 0;
                game.Do("drag weapontexture 30 0");
                // A drag of 30 is expected to turn the pivot 30 degrees, wrapped at 360 and
                // compared to one decimal place; for example, 350 becomes 20.
                Assert.Equal((turn + 30) % 360, pivot.eulerAngles.y, 1);
                game.Do("click weapontexture");
                // A click on the weapon picture raises its panel to depth 9000.
                Assert.Equal(9000, main.GetCompHolder("weapontexturepanel").go.GetComponent<UIPanel>().depth);

                Assert.IsType<MainPlay>(SniperTutorialManager.Instance.CurrentTutorial);
                // The tutorial guide is anchored to the play panel inside the main panel, and the
                // check is by reference.
                Assert.Same(main.GetCompHolder("mainpanel").GetChild("main_playpanel"), SniperTutorialManager.Instance.guide.GetComponent<UIAnchor>().container);

                var timer = main.GetCompHolder("mainpanel").GetComponent<UILabel>("main_recommend/main_recommendlabel");
                var before = timer.text;
                // A minute of the device's clock passes while the menu runs its frames.
                foreach (var offer in GameData.Instance.GetOfferingLtoInfos())
                    TimeProvider.Instance.GetBgTimer("TIMER_LTO_" + offer.key).time -= System.TimeSpan.FromMinutes(1);
                game.Host.RunSeconds(0.1f);
                // Less time left must give a label that sorts lower by ordinal comparison; the
                // message shows both texts when it does not.
                Assert.True(string.CompareOrdinal(timer.text, before) < 0, before + " then " + timer.text);
            }
        }

        [Fact]
        public void NextThenLastReturnsToThePreviousStateAndALockedUiIgnoresClicks()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                var main = manager.CurrentState;
                Singleton<DoodleLegion>.Instance.UINext<WeaponTypeState>();
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponTypeState && manager.CurrentState.IsAvailable, 5));
                // UINext records the state it left as the new state's LastState, and UILast goes
                // back to that same object.
                Assert.Same(main, manager.CurrentState.LastState);
                Singleton<DoodleLegion>.Instance.UILast();
                Assert.True(game.RunUntil(() => manager.CurrentState == main && main.IsAvailable, 5));
                // While the manager is locked, the click must leave the main state in place even
                // after two seconds.
                manager.IsLocked = true;
                game.Do("click main_weaponbutton");
                game.Host.RunSeconds(2);
                Assert.Same(main, manager.CurrentState);
                manager.IsLocked = false;
                game.Do("click main_weaponbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponTypeState, 5));
            }
        }

        [Fact]
        public void DueBackgroundTimerPostsItsEvent()
        {
            // With start false, the test calls the timer provider and the event system directly
            // instead of clicking through screens.
            using (var game = new Game(start: false))
            {
                var posted = new List<string>();
                Singleton<DoodleLegion>.Instance.EventRegister<TimeProvider.BgTimer>(t => posted.Add(t.key));
                // TIMER_TEST gets a non-zero duration, and TIMER_DUE gets all zeros and a tag, so
                // only TIMER_DUE is due at once.
                TimeProvider.Instance.AddOrUpdateBgTimer("TIMER_TEST", 0, 10, 0);
                TimeProvider.Instance.AddOrUpdateBgTimer("TIMER_DUE", 0, 0, 0, "tag");
                game.Host.RunSeconds(0.2f);
                // Only the due timer posts its BgTimer event, and the timer is then removed, while
                // the pending one stays.
                Assert.Equal(new[] { "TIMER_DUE" }, posted);
                Assert.Null(TimeProvider.Instance.GetBgTimer("TIMER_DUE"));
                Assert.NotNull(TimeProvider.Instance.GetBgTimer("TIMER_TEST"));
                // A second game on the same save folder still finds the pending timer, so unfired
                // timers are saved and loaded again.
                using (new Game(start: false, saveDir: game.SaveDir))
                {
                    Assert.NotNull(TimeProvider.Instance.GetBgTimer("TIMER_TEST"));
                }
            }
        }

        [Fact]
        public void AMaterialSequenceStartedOnAnEmptyGroupLetsTheGameRunAndTakesTheRenderersAddedLater()
        {
            using (var game = new Game(start: false))
            {
                // Both materials are copies of the new renderer's shared material, so the final
                // check can tell them apart from the renderer's own.
                var sequence = new GameObject("sequence").AddComponent<MaterialSequence>();
                var renderer = new GameObject("lamp").AddComponent<MeshRenderer>();
                sequence.material1 = new Material(renderer.sharedMaterial);
                sequence.material2 = new Material(renderer.sharedMaterial);
                sequence.group = new List<Renderer>();
                // The sequence starts while its group is empty, and the following run must finish
                // without stopping the game.
                sequence.StartSequence();
                game.Host.RunSeconds(0.2f);
                // A renderer added after the start must be picked up, and it ends up holding one
                // of the two sequence materials.
                sequence.group.Add(renderer);
                game.Host.RunSeconds(0.2f);
                Assert.Contains(renderer.sharedMaterial, new[] { sequence.material1, sequence.material2 });
            }
        }

        [Fact]
        public void ParticlesStepFromWhenTheGameSlowsDown()
        {
            using (var game = new Game(start: false))
            {
                var updater = (GameObject)Object.Instantiate(Resources.Load("ParticleUpdater"));
                game.Host.RunSeconds(5f);
                // Scaled time stops here, after five seconds of normal play.
                Time.timeScale = 0f;
                game.Host.RunSeconds(0.2f);
                // Two tenths of a second at zero scale must leave the smoke's time between 0.2 and
                // 0.4, so it keeps stepping without scaled time.
                Assert.InRange(updater.transform.Find("Smoke").GetComponent<ParticleSystem>().time, 0.2f, 0.4f);
            }
        }
    }
}
