// The start and the main menu: what the menu shows, saved progress, daily login, player levels and
// skins unlocked by records.
namespace BlackHole.Tests
{
    using System.Globalization;
    using Xunit;

    /// <summary>
    /// Several tests start a second or third Game on one PrefsFile. The wait of one second before
    /// disposing gets the changed progress saved for the next start to read.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMainMenu()
        {
            using (Game game = new Game())
            {
                // A new store starts with 0 coins, level 1 (Bronze) at 0% exp, no name entered and
                // classic mode. Only City is open; Haidao is locked.
                string screen = game.Screen();
                Assert.Contains("== UIPlayerInfoPanel", screen);
                Assert.Contains("Lab_Coin: 0", screen);
                Assert.Contains("1: Bronze", screen);
                Assert.Contains("Img_Exp: 0%", screen);
                Assert.Contains("Input_Name: <Player>", screen);
                Assert.Contains("Obj_ModeTag1: Classic", screen);
                Assert.DoesNotContain("Obj_ModeTag2", screen);
                Assert.Contains("[City]\n  Name: City\n  [Haidao]\n  Name: Island\n  Lock: locked", screen);
                Assert.Contains("[Btn_FreeCoin]", screen);
                Assert.Contains("[Btn_FreeSkin]", screen);
            }
        }

        [Fact]
        public void ProgressIsSavedEverySecondAndANewDayCountsALoginTowardsSkin8()
        {
            string prefs;
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The first game starts under the German culture, whose decimal separator is a comma.
            // The previous culture is put back as soon as that game has started.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using (Game game = new Game())
            {
                CultureInfo.CurrentCulture = culture;
                prefs = game.PrefsFile;
                // The first start counts one login. The second start, on the same day, keeps it at
                // 1 and reloads the 300 coins and 3 gifts that were saved.
                Assert.Equal(1, (int)game.Data.LoignCount);
                game.Data.CurCoin = 300;
                game.Data.GiftCoinCount = 3;
                game.Do("wait 1");
            }
            using (Game game = new Game(prefs))
            {
                Assert.Contains("Lab_Coin: 300", game.Screen());
                Assert.Equal(1, (int)game.Data.LoignCount);
                Assert.Equal(3, (int)game.Data.GiftCoinCount);
                // With LoignTime set to 40, the next start counts a new day. LoignCount goes from
                // 2 to 3, the daily GiftCoinCount resets to 0 and the three-day skin 8 is
                // unlocked.
                game.Data.LoignTime = 40;
                game.Data.LoignCount = 2;
                game.Do("wait 1");
            }
            using (Game game = new Game(prefs))
            {
                Assert.Equal(3, (int)game.Data.LoignCount);
                Assert.Equal(0, (int)game.Data.GiftCoinCount);
                Assert.True((bool)game.Data.IsGetSkin(8));
                Assert.Equal("Log in on 3 days", (string)game.Static("BlackHole.ConfigMgr", "SkinConfig")["8"][3]);
            }
        }

        /// <summary>
        /// Exp 25 at level 1 becomes level 2 with 5 left over, so level 1 needs 20. The restart
        /// shows the level-up panel until Btn_X closes it, and the bar reads 17% for those 5.
        /// </summary>
        [Fact]
        public void EnoughExpGainsAPlayerLevelWithTheLevelUpPanel()
        {
            string prefs;
            using (Game game = new Game())
            {
                prefs = game.PrefsFile;
                game.Data.CurExp = 25;
                game.Do("wait 1");
            }
            using (Game game = new Game(prefs))
            {
                string screen = game.Screen();
                Assert.Equal(2, (int)game.Data.Level);
                Assert.Equal(5, (int)game.Data.CurExp);
                Assert.Contains("== UiUpLevelPanel", screen);
                Assert.Contains("Lab_NextLevel: Bronze 2", screen);
                Assert.Contains("Img_Exp: 17%", screen);
                game.Do("click Btn_X");
                Assert.DoesNotContain("UiUpLevelPanel", game.Screen());
            }
        }

        /// <summary>
        /// A best kill count of 5 unlocks skin 16 but not skin 15, and the unlock tip shows on the
        /// next start.
        /// </summary>
        [Fact]
        public void AReachedRecordUnlocksItsSkinWithTheTip()
        {
            string prefs;
            using (Game game = new Game())
            {
                prefs = game.PrefsFile;
                Assert.DoesNotContain("UiSkinUnlockTipsPanel", game.Screen());
                game.Data.KillMaxCount = 5;
                game.Do("wait 1");
            }
            using (Game game = new Game(prefs))
            {
                Assert.True((bool)game.Data.IsGetSkin(16));
                Assert.False((bool)game.Data.IsGetSkin(15));
                Assert.Contains("== UiSkinUnlockTipsPanel", game.Screen());
            }
        }
    }
}
