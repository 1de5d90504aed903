// The shop, offer and daily screens, driven as the player drives them.
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void AScreenLeftBackIntoADialogIsHidden()
        {
            using (var game = Game.AtMainMenu())
            {
                var manager = NGUIManager.Instance;
                GameData.Instance.GetItemInfo(GameData.ID_BUCKS).count = 0;
                game.Do("click main_weaponbutton");
                Assert.True(game.RunUntil(() => manager.CurrentState is WeaponTypeState && manager.CurrentState.IsAvailable, 5));
                game.Do("click weapon_01_btn11");
                Assert.True(game.RunUntil(() => manager.CurrentState is PowerUpsState && manager.CurrentState.IsAvailable, 5));
                game.Do("click powerupshop_goldbtn03");
                game.Do("click buyitem_01_goldbtn02");
                Assert.True(game.RunUntil(() => manager.CurrentState is PaymentState && manager.CurrentState.IsAvailable, 5));
                game.Do("click main_backbutton");
                game.Do("click buyitem_01_close");
                Assert.True(game.RunUntil(() => manager.CurrentState is PowerUpsState && manager.CurrentState.IsAvailable, 5));
                Assert.False(manager.GetState<PaymentState>().go.activeSelf);
                Assert.StartsWith("nothing to touch", game.Do("click buckgoldshop_goldbtn03"));
            }
        }
    }
}
