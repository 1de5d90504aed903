// game.db, its seed data and the rules GameData and GameContext keep over it.
using System.Collections.Generic;
using System.IO;
using jalriNor.Cs;
using jalriNor.Excel;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Most tests build a Game that is not started, open the shared GameData through Open, and
    /// check one rule kept over game.db. Rules that must survive the file being read again call
    /// Reopen between two Opens. Reopen drops the loaded GameData and SQLite's pooled connections,
    /// so the next Open reads the file anew.
    /// </summary>
    public class DataTests
    {
        static GameData Open()
        {
            GameData.WorkaroundNewGenerator();
            return GameData.Instance;
        }

        static void Reopen()
        {
            GameData.Clear();
            // Closes pooled connections to game.db. Without it, a connection kept open could still
            // serve the old state, and the direct write to the file in the version test would race
            // an open handle.
            SqliteConnection.ClearAllPools();
        }

        [Fact]
        public void ItemCountStandsAfterTheDatabaseIsReopened()
        {
            using (new Game(start: false))
            {
                Open().UpdateItemInfo(GameData.ID_EXP, 30);
                Reopen();
                // Reading 30 after Reopen shows the change reached game.db, not only the object
                // held in memory.
                Assert.Equal(30, Open().GetItemInfo(GameData.ID_EXP).count);
            }
        }

        [Fact]
        public void NewerDataVersionRefreshesDesignerColumnsAndKeepsThePlayers()
        {
            using (var game = new Game(start: false))
            {
                var data = Open();
                var seedLimit = data.GetItemInfo("item04").count_limit;
                var item = data.GetItemInfo("item04");
                // count_limit comes from the seed (designer) data and count is the player's own.
                // Both are changed so the two can be told apart after the refresh.
                item.count_limit = 1;
                item.count = 42;
                data.Update(item);
                Reopen();
                // Reopening at the same data version keeps even the edited designer column.
                Assert.Equal(1, Open().GetItemInfo("item04").count_limit);
                Reopen();
                using (var db = new SqliteConnection("Data Source=" + Path.Combine(game.SaveDir, GameData.DB_NAME)))
                {
                    db.Open();
                    using (var command = db.CreateCommand())
                    {
                        // Stamping the file with an older user_version makes the next Open treat
                        // it as outdated. count_limit then returns to the seed value while count
                        // keeps 42.
                        command.CommandText = "PRAGMA user_version = 6";
                        command.ExecuteNonQuery();
                    }
                }
                SqliteConnection.ClearAllPools();
                item = Open().GetItemInfo("item04");
                Assert.Equal(seedLimit, item.count_limit);
                Assert.Equal(42, item.count);
            }
        }

        [Fact]
        public void ItemCountIsClampedToItsLimit()
        {
            using (new Game(start: false))
            {
                var data = Open();
                // Trace: +100 clamps count to count_limit, and -100 clamps it to 0. With false as
                // the third argument the clamp is skipped, so 0 + 100 leaves 100.
                data.UpdateItemInfo(GameData.ID_ENERGY, 100);
                Assert.Equal(data.GetItemInfo(GameData.ID_ENERGY).count_limit, data.GetItemInfo(GameData.ID_ENERGY).count);
                data.UpdateItemInfo(GameData.ID_ENERGY, -100);
                Assert.Equal(0, data.GetItemInfo(GameData.ID_ENERGY).count);
                data.UpdateItemInfo(GameData.ID_ENERGY, 100, false);
                Assert.Equal(100, data.GetItemInfo(GameData.ID_ENERGY).count);
            }
        }

        [Fact]
        public void SpendingEnergyStartsTheEnergyTimer()
        {
            using (new Game(start: false))
            {
                var data = Open();
                var energy = data.GetItemInfo(GameData.ID_ENERGY).count;
                // No energy timer runs while energy is untouched. Spending one unit must both
                // lower the count and start TIMER_ENERGY.
                Assert.Null(TimeProvider.Instance.GetBgTimer(GameData.TIMER_ENERGY));
                Assert.True(data.CostEnergy(1));
                Assert.Equal(energy - 1, data.GetItemInfo(GameData.ID_ENERGY).count);
                Assert.NotNull(TimeProvider.Instance.GetBgTimer(GameData.TIMER_ENERGY));
                // Drains energy to 0 through the clamp, so CostEnergy(1) has nothing to spend and
                // returns false.
                data.UpdateItemInfo(GameData.ID_ENERGY, -100);
                Assert.False(data.CostEnergy(1));
            }
        }

        [Fact]
        public void SecondGroupStaysLockedUntilItsUnlockMissionIsDone()
        {
            using (new Game(start: false))
            {
                var data = Open();
                var group = data.GetMissionGroup(1);
                Assert.False(group.IsUnlock());
                Assert.False(data.IsMissionUnlock(group.ID));
                // The mission that unlocks group 1 is found through its unlock_condition, which
                // names a mission ID.
                var unlock = data.GetMissionInfo(data.GetMissionUnlock(group.ID).unlock_condition);
                unlock.is_done = true;
                data.Update(unlock);
                // The same group object, fetched before the update, now reports unlocked, so
                // IsUnlock reads current data rather than a value held since GetMissionGroup.
                Assert.True(group.IsUnlock());
                Assert.True(data.IsMissionUnlock(group.ID));
                Assert.True(data.GetMissionGroup(0).IsUnlock());
            }
        }

        [Fact]
        public void SpawnInfosAreCopies()
        {
            using (new Game(start: false))
            {
                var spawns = Open().GetSpawnInfos("MissionInfo_01");
                Assert.NotEmpty(spawns);
                // Every spawn returned belongs to the asked mission by ID prefix.
                Assert.All(spawns, s => Assert.StartsWith("MissionInfo_01_", s.ID));
                var tag = spawns[0].tag;
                spawns[0].tag = "changed";
                // Changing the returned record's tag leaves the next fetch untouched, so each call
                // hands out its own copies.
                Assert.Equal(tag, GameData.Instance.GetSpawnInfos("MissionInfo_01")[0].tag);
            }
        }

        [Fact]
        public void ConditionEvaluatesAndCallsItsListenerWhenItsKeyChanges()
        {
            using (new Game(start: false))
            {
                var context = Singleton<GameContext>.Instance;
                context.OgReset();
                var triggered = new List<string>();
                // The condition is true only with two or more kills and no headshot.
                var condition = GameContextBoolExpression.Get("og_kill_count>=2&&og_headshot_count<1");
                condition.StartListening((key, messages) => triggered.Add(key));
                // Trace: kill count 1 keeps it false and calls nothing. Count 2 makes it true and
                // calls the listener with that key. One headshot makes it false again and adds no
                // call.
                context.og_kill_count = 1;
                Assert.False(condition.Value());
                Assert.Empty(triggered);
                context.og_kill_count = 2;
                Assert.True(condition.Value());
                Assert.Equal(new[] { "og_kill_count" }, triggered);
                context.og_headshot_count = 1;
                Assert.False(condition.Value());
                Assert.Single(triggered);
            }
        }

        [Fact]
        public void BoolPreferenceIsSetByKey()
        {
            using (new Game(start: false))
            {
                var context = Singleton<GameContext>.Instance;
                Assert.True(context.setting_music);
                // SetValue finds the bool preference by its key string, and the typed property
                // reflects it at once.
                context.SetValue(GameContext.SETTING_MUSIC, false);
                Assert.False(context.setting_music);
                context.SetValue(GameContext.SETTING_MUSIC, true);
                Assert.True(context.setting_music);
            }
        }

        [Fact]
        public void RandomCharacterCanBeTheLastRecord()
        {
            using (new Game(start: false))
            {
                var data = Open();
                // RemoveAll acts on the list SelectAll returns, which GetCharacterInfo then draws
                // from. Only three records are left.
                data.SelectAll<CharacterInfo>().RemoveAll(c => c.ID != "CharacterInfo_R03" && c.ID != "CharacterInfo_T01" && c.ID != "CharacterInfo_R04");
                var drawn = new SortedSet<string>();
                for (int i = 0; i < 40; i++)
                    drawn.Add(data.GetCharacterInfo("spawn" + i, "CharacterInfo_000").ID);
                Assert.Equal(new[] { "CharacterInfo_R03", "CharacterInfo_R04" }, drawn);
            }
        }

        [Fact]
        public void WeaponUpgradePaysItsPriceAndRaisesThePartLevel()
        {
            using (Game.AtMainMenu())
            {
                var data = GameData.Instance;
                var weapon = data.WeaponInfoCalc(data.GetEquipedWeaponInfo(1));
                // The price of the next muzzle level, before the upgrade.
                var price = data.GetWeaponUpgrade(weapon.ID, "muzzle", weapon.partMuzzleLevel + 1);
                var gold = data.GetItemInfo(price.price_type).count;
                // The failure message carries the currency, price, weapon and level, so a failed
                // upgrade shows why.
                Assert.True(data.WeaponUpgrade(weapon, "muzzle"), gold + " " + price.price + " " + weapon.ID + " " + weapon.partMuzzleLevel);
                Assert.Equal(1, weapon.partMuzzleLevel);
                Assert.Equal(gold - price.price, data.GetItemInfo(price.price_type).count);
                // Empties that currency, so the second upgrade cannot be paid, fails, and leaves
                // the level at 1.
                data.UpdateItemInfo(price.price_type, -data.GetItemInfo(price.price_type).count);
                Assert.False(data.WeaponUpgrade(weapon, "muzzle"));
                Assert.Equal(1, weapon.partMuzzleLevel);
            }
        }
    }
}
