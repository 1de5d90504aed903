// Missions come alive: the spawn rows' AI, the map, vehicles, mission objects and skills, played as the player plays.
using jalriNor.Cs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads a mission by its ID with `Game.InMission`, or starts a Game without a scene
    /// and instantiates a prefab from Resources. Spawned objects are looked up by their spawn row
    /// ID through `Item&lt;T&gt;`. The game is then left to run with `RunUntil` or
    /// `Host.RunSeconds`, or is played by aiming with `AimAt` and pressing, releasing or clicking
    /// the fire button. The tests then check state machines' current enums, positions, pooled
    /// objects, lightmap indices and counters in GameContext and GameData.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// If the spawn item is not a `T`, the cast throws, so a wrong type parameter fails the
        /// test at lookup rather than at the first assertion.
        /// </summary>
        static T Item<T>(string spawnId) where T : AbsSpawnItem
        {
            return (T)SpawnManager.Instance.GetSpawnItem(spawnId);
        }

        [Fact]
        public void ALookoutWalksToHisPlaceAndRaisesTheAlarmThatMakesTheGuardFireAndKillThePlayer()
        {
            using (var game = Game.InMission("MissionInfo_04"))
            {
                var lookout = Item<AbsManController>("MissionInfo_04_SpawnInfo_004");
                var guard = Item<AbsManController>("MissionInfo_04_SpawnInfo_001");
                // The guard must start firing within 30; by that time the lookout must already
                // stand within 0.2 of the map's "market" position.
                Assert.True(game.RunUntil(() => guard.fsmMachine.CurrentEnum == ManState.Fire, 30f));
                Assert.True(Vector3.Distance(SceneMapDistrict.Instance.GetPosition("market"), lookout.transform.position) < 0.2f);
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is LoseState, 15f));
                // After the lose screen, the guard's machine is left in `KillerPlayer` rather than
                // still in `Fire`.
                Assert.Equal(ManState.KillerPlayer, guard.fsmMachine.CurrentEnum);
            }
        }

        [Fact]
        public void TheEventTriggerSendsItsEventToTheManWhoEntersIt()
        {
            using (var game = Game.InMission("MissionInfo_04"))
            {
                var patrol = Item<AbsManController>("MissionInfo_04_SpawnInfo_005");
                Assert.True(game.RunUntil(() => patrol.fsmMachine.CurrentEnum == ManState.RunTo, 10f));
                // The z range brackets the spot where the patrol is expected to switch to `RunTo`.
                Assert.InRange(patrol.transform.position.z, 24f, 25.5f);
            }
        }

        [Fact]
        public void AnExplodingBarrelKillsTheMenAroundItAndTellsTheCarNearIt()
        {
            using (var game = Game.InMission("MissionInfo_04"))
            {
                var barrel = Item<ExplodeItem>("MissionInfo_04_SpawnInfo_003");
                var car = Item<CarController>("MissionInfo_04_SpawnInfo_008");
                // The aim point is 0.45 above the barrel's pivot.
                game.AimAt(barrel.transform.position + new Vector3(0f, 0.45f, 0f));
                game.Do("press play_01_firebtn01");
                game.Do("release play_01_firebtn01");
                // The car switching to `RunTo` within 3 is taken as its having been told of the
                // explosion.
                Assert.True(game.RunUntil(() => car.fsmMachine.CurrentEnum == CarState.RunTo, 3f));
                Assert.False(barrel.gameObject.activeSelf);
                Assert.Equal(ManState.Dead, Item<AbsManController>("MissionInfo_04_SpawnInfo_001").fsmMachine.CurrentEnum);
                Assert.Equal(ManState.Dead, Item<AbsManController>("MissionInfo_04_SpawnInfo_009").fsmMachine.CurrentEnum);
                // Spawn row 002 must survive, so the blast reaches only some of the men.
                Assert.NotEqual(ManState.Dead, Item<AbsManController>("MissionInfo_04_SpawnInfo_002").fsmMachine.CurrentEnum);
                // At least two explosion kills must be counted, matching the two men found dead.
                Assert.True(Singleton<GameContext>.Instance.st_explode_killed >= 2);
            }
        }

        [Fact]
        public void ABlocksStaticRendererTakesItsBlocksLightmap()
        {
            using (var game = Game.InMission("MissionInfo_04"))
            {
                var block = SceneMapDistrict.Instance.transform.Find("b03");
                var lightmap = block.GetComponent<LightmapItem>().lightmaps[0].lightmapFar;
                Assert.NotNull(lightmap);
                // The ground's `lightmapIndex` must point into the global
                // `LightmapSettings.lightmaps` at the very texture object that its block's
                // LightmapItem holds.
                Assert.Same(lightmap, LightmapSettings.lightmaps[block.Find("ground").GetComponent<Renderer>().lightmapIndex].lightmapFar);
            }
        }

        [Fact]
        public void ADestroyedBlocksLightmapsLeaveTheReload()
        {
            using (var game = new Game(start: false))
            {
                var gone = (GameObject)Object.Instantiate(Resources.Load("LightmapItem"));
                var kept = (GameObject)Object.Instantiate(Resources.Load("LightmapItem"));
                // Unity destroys an object only at the end of the frame, so `Host.Frame` must run
                // before `Reload` for the destroyed item to be gone.
                Object.Destroy(gone);
                game.Host.Frame();
                LightmapManager.Instance.Reload();
                // Only the surviving item's lightmaps should be in the reloaded table, and its
                // wall renderer must point at index 1.
                Assert.Equal(2, LightmapSettings.lightmaps.Length);
                Assert.Equal(1, kept.transform.Find("Block/Wall").renderer.lightmapIndex);
            }
        }

        [Fact]
        public void ACarDiesWithItsDriver()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                var car = Item<CarController>("MissionInfo_05_SpawnInfo_004");
                var driver = Item<AbsManController>("MissionInfo_05_SpawnInfo_005");
                game.AimAt(driver.headTrans.position);
                game.Do("click play_01_firebtn01");
                // A single shot to the driver's head must deactivate the car within 3, with both
                // machines ending in `Dead`.
                Assert.True(game.RunUntil(() => !car.gameObject.activeSelf, 3f));
                Assert.Equal(ManState.Dead, driver.fsmMachine.CurrentEnum);
                Assert.Equal(CarState.Dead, car.fsmMachine.CurrentEnum);
            }
        }

        [Fact]
        public void ATapOnFireSpendsOnePistolRound()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                var gun = GameManager.Instance.playerController.gun;
                var rounds = gun.current_cart;
                game.Do("click play_01_firebtn01");
                // The four extra seconds let any later shots from the same tap happen, so a count
                // of exactly one less means the tap fired once.
                game.Host.RunSeconds(4f);
                Assert.Equal(rounds - 1, gun.current_cart);
            }
        }

        [Fact]
        public void APooledCarIsHiddenUntilTheSpawnerTakesIt()
        {
            using (var game = Game.InMission("MissionInfo_Daily_05"))
            {
                var spawner = Item<CarSpawner>("MissionInfo_Daily_05_SpawnInfo_008");
                game.Host.RunSeconds(5f);
                // After 5 seconds, each pooled car must be active exactly when it is marked as in
                // use.
                foreach (var pool in spawner.gameObjectRecycles)
                    foreach (var car in pool.recycleItems)
                        Assert.Equal(car.isUsing, car.go.activeInHierarchy);
            }
        }

        [Fact]
        public void APathOperatorBringsItsItemToTheLastNode()
        {
            using (var game = Game.InMission("MissionInfo_05"))
            {
                var helicopter = Item<Item>("MissionInfo_05_SpawnInfo_006");
                // Reaching within 1 of this point within 30 is taken as the helicopter's arrival
                // at its path's last node.
                Assert.True(game.RunUntil(() => Vector3.Distance(helicopter.transform.position, new Vector3(30f, 15f, 40f)) < 1f, 30f));
            }
        }

        [Fact]
        public void ASkillFromItsButtonUsesOneItemAndWithNoneOpensThePowerUpShop()
        {
            using (var game = Game.InMission("MissionInfo_04", "4,3072"))
            {
                var used = Singleton<GameContext>.Instance.st_powerup_used;
                // The test expects one click to turn on unlimited ammunition, use the only
                // `item05` and raise `st_powerup_used` by one.
                game.Do("click play_01_skill01P/play_01_skilbtn01");
                Assert.True(GameManager.Instance.playerController.gun.isUnlimit);
                Assert.Equal(0, GameData.Instance.GetItemInfo("item05").count);
                Assert.Equal(used + 1, Singleton<GameContext>.Instance.st_powerup_used);
                // The screen dump must show the first skill button with the `skillbtn_01P` sprite.
                Assert.Contains("play_01_skilbtn01 [skillbtn_01P]", game.Do("screen"));
                game.Do("click play_01_skill01P/play_01_skilbtn01");
                // A second click with no items left must keep the count at 0.
                Assert.Equal(0, GameData.Instance.GetItemInfo("item05").count);
                // Subtracting `item04`'s own count empties it, so the second skill button finds
                // none and must open the power-up shop.
                GameData.Instance.UpdateItemInfo("item04", -GameData.Instance.GetItemInfo("item04").count, true);
                game.Do("click play_01_skill02P/play_01_skilbtn01");
                Assert.True(game.RunUntil(() => NGUIManager.Instance.CurrentState is PowerUpsBuyState, 5));
            }
        }
    }
}
