// The shop, offer and daily screens, driven as the player drives them.
using jalriNor.Cs;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Each test builds its own game in a using block, so all state set here lasts only for
        /// that test.
        /// </summary>
        [Fact]
        public void AScreenLeftBackIntoADialogIsHidden()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                // Bucks are set to zero before any click, and the test then expects the buy button
                // in the item dialog to open the payment screen.
                GameData.Instance.GetItemInfo(GameData.ID_BUCKS).count = 0;
                game.Do("click main_weaponbutton");
                // The RunUntil result is asserted so that a screen which never becomes available
                // fails here, before the next click can land on the wrong screen.
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponTypeState && manager.CurrentState.IsAvailable, 5));
                game.Do("click weapon_01_btn11");
                Assert.True(game.RunUntil(() => manager.CurrentState is PowerUpsState && manager.CurrentState.IsAvailable, 5));
                game.Do("click powerupshop_goldbtn03");
                game.Do("click buyitem_01_goldbtn02");
                Assert.True(game.RunUntil(() => manager.CurrentState is PaymentState && manager.CurrentState.IsAvailable, 5));
                // The payment screen is left with back first, then the item dialog under it is
                // closed, and the order matters to what the test checks.
                game.Do("click main_backbutton");
                game.Do("click buyitem_01_close");
                Assert.True(game.RunUntil(() => manager.CurrentState is PowerUpsState && manager.CurrentState.IsAvailable, 5));
                // The payment screen's object must be inactive once the dialog is closed, and not
                // merely behind the power-ups screen.
                Assert.False(manager.GetState<PaymentState>().go.activeSelf);
                // A button of the hidden payment screen must no longer be touchable, which Do
                // reports with a reply that starts with this text.
                Assert.StartsWith("nothing to touch", game.Do("click buckgoldshop_goldbtn03"));
            }
        }

        [Fact]
        public void AWeaponOfferBoughtCountsTheWeaponOnce()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                var context = Singleton<GameContext>.Instance;
                // Marking the three listed missions and the daily mission done sets up the
                // progress the mission screen reads when play is clicked.
                foreach (var id in new[] { "MissionInfo_01", "MissionInfo_02", "MissionInfo_03" }) GameData.Instance.GetMissionInfo(id).is_done = true;
                GameData.Instance.GetDailyMission().is_done = true;
                // The daily weapon and its flag are set so that the recommend screen offers
                // WeaponInfo_02, which is the item checked after the buy.
                context.SetKvPref<string>(GameContext.DAILY_WEAPON, "WeaponInfo_02");
                context.SetKvPref<bool>(GameContext.TMP_DAILY_WEAPON, true);
                GameData.Instance.GetItemInfo(GameData.ID_BUCKS).count = 100;
                // The owned count is taken before buying, so a weapon counted twice gives owned +
                // 2 and fails the last assertion.
                var owned = context.st_sniper_owned;
                game.Do("click main_playbutton");
                // The wait also requires an unlocked manager, because clicks on a locked UI are
                // ignored.
                Assert.True(game.RunUntil(() => manager.CurrentState is MissionState && manager.CurrentState.IsAvailable && !manager.IsLocked, 5));
                game.Do("click mission_assaultmissonicon");
                Assert.True(game.RunUntil(() => manager.CurrentState is RecommendWeaponState && manager.CurrentState.IsAvailable, 5));
                game.Do("click recommend_weapon_buybtn");
                Assert.Equal(1, GameData.Instance.GetItemInfo("WeaponInfo_02").count);
                Assert.Equal(owned + 1, context.st_sniper_owned);
            }
        }

        [Fact]
        public void TheWeaponSaleBoughtAsAPackageGivesTheWeaponOnce()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                var context = Singleton<GameContext>.Instance;
                // A copy of the LTO list is walked, and only LTO_03 and LTO_04 are offered; each
                // change is written back with Update.
                foreach (var lto in GameData.Instance.GetLtoInfos().ToArray()) { lto.Offering(lto.key == "LTO_03" || lto.key == "LTO_04"); GameData.Instance.Update(lto); }
                GameData.Instance.GetItemInfo(GameData.ID_BUCKS).count = 100;
                var owned = context.st_sniper_owned;
                game.Do("click main_shopbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is PaymentState && manager.CurrentState.IsAvailable, 5));
                game.Do("click shop_goldbtn03");
                // The package costs 30 bucks: 100 before the buy, 70 after.
                Assert.Equal(70, GameData.Instance.GetItemInfo(GameData.ID_BUCKS).count);
                Assert.Equal(1, GameData.Instance.GetItemInfo("WeaponInfo_02").count);
                Assert.Equal(owned + 1, context.st_sniper_owned);
                // Buying the package also equips the weapon as the player's sniper.
                Assert.Equal("WeaponInfo_02", context.GetKvPref<string>(GameContext.PLAYER_EQUIPED_SNIPER));
            }
        }

        [Fact]
        public void TheDailyBonusPaysTheVipGoldOnceADay()
        {
            using (var game = Game.AtDailyBonus())
            {
                // Vip points are set so that the current vip info, and its daily extra, come from
                // a known level.
                Singleton<GameContext>.Instance.st_vippoint = 100;
                var gold = GameData.Instance.GetItemInfo(GameData.ID_GOLDS);
                var before = gold.count;
                game.Do("click dailybonus_01_panelday1/dailybonus_01_claimbtn91");
                // The first claim pays 200 gold plus the daily extra of the current vip info.
                Assert.Equal(before + 200 + GameData.Instance.GetCurrentVipInfo().daily_extra_count, gold.count);
                // One second passes between the two claims, which is still within the same day.
                game.Do("wait 1");
                game.Do("click dailybonus_01_panelday1/dailybonus_01_claimbtn91");
                // The total is fixed at 300 over the start, so this agrees with the first
                // assertion and a second click that adds nothing only when the vip extra is 100.
                Assert.Equal(before + 300, gold.count);
            }
        }
    }
}
