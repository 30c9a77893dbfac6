// Every screen of the main menu, run by clicking as a user does.
namespace BlackHole.Tests
{
    using Xunit;

    /// <summary>
    /// Each test builds its own Game, so no progress or engine state carries from one test to the
    /// next. A second Game on the same PrefsFile is how a test checks what was saved.
    /// </summary>
    public class MenuScreenTests
    {
        /// <summary>
        /// The skin price follows from the asserts: 350 coins before the buy and 50 after means
        /// Btn_buySkin#1 costs 300 and yields skin 6. Btn_buySkin#2 stays disabled at that balance.
        /// </summary>
        [Fact]
        public void SkinsAreBoughtWithCoinsAndWorn()
        {
            string prefs;
            using (Game game = new Game())
            {
                prefs = game.PrefsFile;
                // A fresh store shows no New tag on the skin button. The tag appears only after a
                // restart with 350 coins, which the one-second wait gets saved.
                Assert.DoesNotContain("Img_SkinTag: New", game.Screen());
                game.Data.CurCoin = 350;
                game.Do("wait 1");
            }
            using (Game game = new Game(prefs))
            {
                Assert.Contains("Img_SkinTag: New", game.Screen());
                game.Do("click Btn_Skin");
                string screen = game.Screen();
                Assert.Contains("[Btn_Bg#21]", screen);
                Assert.Contains("[Btn_buySkin#1]\n", screen);
                Assert.Contains("[Btn_buySkin#2] (disabled)", screen);
                // Clicking a disabled button changes nothing and prints only this line.
                Assert.Equal("button Btn_buySkin#2 is disabled\n", game.Do("click Btn_buySkin#2"));
                game.Do("click Btn_buySkin#1");
                Assert.Equal(50, (int)game.Data.CurCoin);
                Assert.True((bool)game.Data.IsGetSkin(6));
                screen = game.Screen();
                // Buying opens the unlock tip for skin 6, and the coin label already reads the
                // reduced 50.
                Assert.Contains("== UiSkinUnlockTipsPanel\n  Image_Skin: Skin6", screen);
                Assert.Contains("Lab_Coin: 50", screen);
                // Btn_Bg#7 selects the bought skin and Btn_Close leaves the skin panel. CurSkin 6,
                // the menu hole drawn with skin 6 and the missing New tag show that the choice
                // took.
                game.Do("click Btn_Bg#7", "click Btn_Close");
                Assert.Equal(6, (int)game.Data.CurSkin);
                screen = game.Screen();
                Assert.DoesNotContain("UiSkinPanel", screen);
                Assert.DoesNotContain("Img_SkinTag: New", screen);
                Assert.Contains("hole: skin 6", screen);
            }
        }

        /// <summary>
        /// Choosing mode 2 writes it both to the saved GameModel and to CommonData.GameMode, and
        /// the menu then tags it as Survival. The one-second wait lets the choice be saved.
        /// </summary>
        [Fact]
        public void TheModeChoiceIsSavedAndTagged()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Mode", "click Btn_Tr_2", "wait 1");
                Assert.Equal(2, (int)game.Data.GameModel);
                Assert.Equal(2, (int)game.Static("BlackHole.CommonData", "GameMode"));
                Assert.Contains("Obj_ModeTag2: Survival", game.Screen());
            }
        }

        [Fact]
        public void SettingsAreSavedAndTheGraphicsLevelIsAppliedAtStart()
        {
            string prefs;
            using (Game game = new Game())
            {
                prefs = game.PrefsFile;
                game.Do("click Btn_Setting");
                // The vibration switch starts on. The clicks then turn it off, select a graphics
                // level and press Btn_Reset, whose SDK call shows in the log.
                Assert.Contains("[Obj_ShockSwitch] on\n  Label: Vibration\n  Lab_open: On", game.Screen());
                game.Do("click Obj_ShockSwitch", "click Btn_Graphic", "click Btn_Reset", "wait 1");
                Assert.Contains("[Obj_ShockSwitch] off\n  Label: Vibration\n  Lab_open: Off", game.Screen());
                Assert.Contains("Lab_GraphicLevel: Low quality", game.Screen());
                Assert.Equal(0, (int)game.Data.setting.ShockOpen);
                // Graphics level 1 reaches the engine at once as quality level 1, and the scene
                // light's shadows are turned off.
                Assert.Equal(1, (int)game.Static("UnityEngine.QualitySettings", "s_Level"));
                Assert.Equal("None", game.Find("UnityEngine.Light").shadows.ToString());
                Assert.Contains("resetPay order:123", game.Log);
            }
            // A restart on the same store applies the saved level 1 at start, before any click.
            using (Game game = new Game(prefs))
            {
                Assert.Equal(1, (int)game.Data.setting.GraphicLevel);
                Assert.Equal(1, (int)game.Static("UnityEngine.QualitySettings", "s_Level"));
            }
        }

        /// <summary>
        /// Haidao is map 1 and costs 500. With 0 coins Btn_Unlock leaves it locked; with 600 it
        /// buys the map and leaves 100.
        /// </summary>
        [Fact]
        public void ALockedMapIsBoughtWithEnoughCoinsOnly()
        {
            using (Game game = new Game())
            {
                game.Do("click Haidao");
                string screen = game.Screen();
                Assert.Contains("Lab_desc: Unlock Island？", screen);
                Assert.Contains("Label_Coin: 500", screen);
                Assert.Contains("Obj_grey: Not enough coins", screen);
                game.Do("click Btn_Unlock");
                Assert.False((bool)game.Data.IsBuyCity(1));
                game.Data.CurCoin = 600;
                game.Do("click Btn_Close", "click Haidao", "click Btn_Unlock");
                Assert.True((bool)game.Data.IsBuyCity(1));
                Assert.Equal(100, (int)game.Data.CurCoin);
                // Once bought, Haidao is listed with no Lock line between its name and the next
                // map.
                Assert.Contains("[Haidao]\n  Name: Island\n  [Jurassic]", game.Screen());
            }
        }

        /// <summary>
        /// On the desktop the ad is answered and skin 16 is granted. On Android no skin is given,
        /// and UiTipsNetPanel shows instead until it is gone by 2.5 seconds.
        /// </summary>
        [Fact]
        public void TheFreeSkinAdGivesSkin16OrTheNetworkTip()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_FreeSkin", "click Btn_Unlock");
                Assert.True((bool)game.Data.IsGetSkin(16));
                Assert.Contains("== UiSkinUnlockTipsPanel", game.Screen());
            }
            using (Game game = new Game(android: true))
            {
                dynamic menu = game.Find("BlackHole.UiMenuPanel");
                // Here the free-skin panel is opened through the menu's BtnClick handler with the
                // button's GameObject, not by a typed click.
                menu.BtnClick(menu.Btn_FreeSkin.gameObject);
                game.Do("click Btn_Unlock");
                Assert.False((bool)game.Data.IsGetSkin(16));
                Assert.Contains("== UiTipsNetPanel", game.Screen());
                game.Do("wait 2.5");
                Assert.DoesNotContain("UiTipsNetPanel", game.Screen());
            }
        }

        /// <summary>
        /// One watched ad gives 100 coins and counts one gift. The button then hides, the +100 tip
        /// closes within 3 seconds and the button returns by 31 seconds.
        /// </summary>
        [Fact]
        public void FreeCoinsComeFromAnAdUpToTheDailyLimit()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_FreeCoin", "click Btn_Watch");
                Assert.Equal(100, (int)game.Data.CurCoin);
                Assert.Equal(1, (int)game.Data.GiftCoinCount);
                string screen = game.Screen();
                Assert.Contains("== UiTipsCoinPanel\n  Lab_Content: +100", screen);
                Assert.DoesNotContain("[Btn_FreeCoin]", screen);
                game.Do("wait 3");
                Assert.DoesNotContain("Lab_Content: +100", game.Screen());
                game.Do("wait 28");
                Assert.Contains("[Btn_FreeCoin]", game.Screen());
                // With GiftCoinCount at 5, RandomEnableActiveBtn keeps the free-coin button
                // hidden, which is the daily limit this test checks.
                game.Data.GiftCoinCount = 5;
                game.Do("click Btn_Mode", "click Btn_Close");
                game.Find("BlackHole.UiMenuPanel").Mediator.RandomEnableActiveBtn();
                Assert.DoesNotContain("[Btn_FreeCoin]", game.Screen());
            }
        }

        [Fact]
        public void SharingPassesTheLinkToTheSdkAndRewardsTwoAndFiveShares()
        {
            using (Game game = new Game(android: true))
            {
                dynamic menu = game.Find("BlackHole.UiMenuPanel");
                menu.BtnClick(menu.Btn_Share.gameObject);
                // With no shares yet the progress bar reads 5%. A share click writes the share
                // board call and the share link to the log.
                Assert.Contains("Img_process: 5%", game.Screen());
                game.Do("click Btn_Share");
                Assert.Contains("shareActionBoard", game.Log);
                Assert.Contains("black_hole_share.php?act=share", game.Log);
                // With shareCount set to 2 beforehand a share grants skin 20, and with 5 it brings
                // coins from 0 to 1000. The panel is reopened through BtnClick before each share.
                game.Data.shareCount = 2;
                menu.BtnClick(menu.Btn_Share.gameObject);
                game.Do("click Btn_Share");
                Assert.True((bool)game.Data.IsGetSkin(20));
                game.Data.shareCount = 5;
                menu.BtnClick(menu.Btn_Share.gameObject);
                game.Do("click Btn_Share");
                Assert.Equal(1000, (int)game.Data.CurCoin);
            }
        }

        [Fact]
        public void CrossPromotionShowsAWeightedGameAndGoesToIt()
        {
            using (Game game = new Game())
            {
                int holes = 0;
                // A hundred openings sample the weighted pick. Between 80 and 98 of them must show
                // the first game's name, so that game dominates and the other still appears at
                // least twice.
                for (int i = 0; i < 100; i++)
                {
                    game.Do("click Btn_Ads");
                    holes += game.Screen().Contains("Lab_GameName: 黑洞") ? 1 : 0;
                    game.Do("click Btn_Close");
                }
                Assert.InRange(holes, 80, 98);
                game.Do("click Btn_Ads");
                // The name on screen decides which id the last log line and the Go click must
                // carry.
                string id = game.Screen().Contains("Lab_GameName: 黑洞") ? "go test hole" : "go test ball";
                Assert.EndsWith("report show ads " + id + "\n", game.Log);
                game.Do("click Btn_Go");
                Assert.Contains("go game " + id, game.Log);
                Assert.DoesNotContain("UiAdvertisingPanel", game.Screen());
            }
            // On Android the cross-promotion panel does not open at all.
            using (Game game = new Game(android: true))
            {
                game.Do("click Btn_Ads");
                Assert.DoesNotContain("UiAdvertisingPanel", game.Screen());
            }
        }

        /// <summary>
        /// Btn_Link appears only after 3 seconds on the menu. Its click gives 100 coins and hides
        /// it, and leaving and returning to the menu with another 3-second wait does not bring it
        /// back.
        /// </summary>
        [Fact]
        public void TheWechatLinkGivesItsCoinsOnceADay()
        {
            using (Game game = new Game())
            {
                Assert.DoesNotContain("[Btn_Link]", game.Screen());
                game.Do("wait 3");
                Assert.Contains("[Btn_Link]", game.Screen());
                game.Do("click Btn_Link");
                Assert.Equal(100, (int)game.Data.CurCoin);
                Assert.DoesNotContain("[Btn_Link]", game.Screen());
                game.Do("click Btn_Skin", "click Btn_Close", "wait 3");
                Assert.DoesNotContain("[Btn_Link]", game.Screen());
            }
        }

        /// <summary>
        /// RemoveAds only logs a pay request for hole0002. The RemoveAds value turns 1 only when
        /// PayCallback reports that product with the suffix |1.
        /// </summary>
        [Fact]
        public void RemovingAdsIsPaidThroughTheSdkOnly()
        {
            using (Game game = new Game())
            {
                game.Find("BlackHole.UiMenuPanel").Mediator.RemoveAds();
                Assert.Contains("pay productID:hole0002", game.Log);
                Assert.Equal(0, (int)game.Data.RemoveAds);
                game.Static("SDKHandler", "Instance").PayCallback("hole0002|1");
                Assert.Equal(1, (int)game.Data.RemoveAds);
            }
        }

        /// <summary>
        /// At PlayGameCount 0, closing the skin panel shows no ad. At 2 it shows the skin ad, but
        /// the settings panel shows none, and no function-button ad plays until 30 seconds later,
        /// when opening the mode panel plays both.
        /// </summary>
        [Fact]
        public void MenuAdsFollowTheirRules()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Skin", "click Btn_Close");
                Assert.DoesNotContain("show ads dianjipifu", game.Log);
                game.Data.PlayGameCount = 2;
                game.Do("click Btn_Skin", "click Btn_Close", "click Btn_Setting", "click Btn_Close");
                Assert.Contains("show ads dianjipifu", game.Log);
                Assert.DoesNotContain("show ads dianjishezhi", game.Log);
                Assert.DoesNotContain("show ads gongnengjian", game.Log);
                game.Do("wait 30", "click Btn_Mode");
                Assert.Contains("show ads dianjimoshi", game.Log);
                Assert.Contains("show ads gongnengjian", game.Log);
                // An ads callback for the qugaunggao scene with |0 leaves IsRemoveAdsToday false;
                // the same callback with |1 sets it.
                game.Static("SDKHandler", "Instance").AdsCallback("{\"senceName\":\"qugaunggao|0\"}");
                Assert.False((bool)game.Static("AdsManager", "Instance").IsRemoveAdsToday);
                game.Static("SDKHandler", "Instance").AdsCallback("{\"senceName\":\"qugaunggao|1\"}");
                Assert.True((bool)game.Static("AdsManager", "Instance").IsRemoveAdsToday);
            }
        }

        /// <summary>
        /// Raising Level to 12 and calling UnLockNewSkinAndNotice queues skins 9 and 10. The second
        /// tip shows only after the first has had 1.5 seconds.
        /// </summary>
        [Fact]
        public void UnlockTipsQueueOneAfterAnother()
        {
            using (Game game = new Game())
            {
                game.Data.Level = 12;
                game.Static("BlackHole.HoleDataMgr", "UnLockNewSkinAndNotice");
                Assert.Contains("Image_Skin: Skin9", game.Screen());
                game.Do("wait 1.5");
                Assert.Contains("Image_Skin: Skin10", game.Screen());
            }
        }
    }
}
