// A round of play, classic and survival, with its results.
namespace BlackHole.Tests
{
    using Xunit;

    /// <summary>
    /// Most tests click a map and wait 5.5 seconds before acting, which is past the start countdown
    /// the first test still sees at 2 seconds.
    /// </summary>
    public class RoundTests
    {
        /// <summary>
        /// From PlayGameCount 2, the map click first offers UiHoleAdsPanel. Paying takes 100 of the
        /// 150 coins, and the round starts with the player's hole at level 2.
        /// </summary>
        [Fact]
        public void FromTheThirdRoundTheBigHoleOfferCanStartTheHoleBigger()
        {
            using (Game game = new Game())
            {
                game.Data.PlayGameCount = 2;
                game.Data.CurCoin = 150;
                game.Do("click City");
                Assert.Contains("== UiHoleAdsPanel", game.Screen());
                game.Do("click Btn_Pay");
                Assert.Equal(50, (int)game.Data.CurCoin);
                Assert.Contains("Lab_MapName: City", game.Screen());
                game.Do("wait 2");
                string screen = game.Screen();
                Assert.Contains("Lab_StartGameDownTime: 3", screen);
                Assert.Contains("Player Player: level 2", screen);
                // GetPlayers lists the player too, so one is subtracted to count the 6 robots.
                Assert.Equal(6, (int)game.Static("BlackHole.PlayerPool", "GetPlayers").Count - 1);
            }
        }

        [Fact]
        public void DraggingSteersThePlayerAndLettingGoStopsIt()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                float x = player.transform.position.x;
                float z = player.transform.position.z;
                // Dragging 100 straight up for one second moves the hole 9 to 12 units along z,
                // with x kept within 0.1. After the release and a tenth of a second, z stays
                // fixed.
                game.Do("drag 0 100", "wait 1");
                Assert.InRange((float)player.transform.position.z - z, 9f, 12f);
                Assert.InRange((float)player.transform.position.x - x, -0.1f, 0.1f);
                game.Do("release", "wait 0.1");
                z = player.transform.position.z;
                game.Do("wait 1");
                Assert.Equal(z, (float)player.transform.position.z);
            }
        }

        [Fact]
        public void HolesSwallowWhatFitsAndGrowByLevels()
        {
            using (Game game = new Game(android: true))
            {
                game.Do("click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                // The loop walks a copy of ChaseBuildings. It moves the player onto a still-active
                // building only while the hole is at level 1, so the moves stop at the first
                // level-up.
                foreach (dynamic building in player.ChaseBuildings.ToArray())
                {
                    if ((int)player.HoleLevel == 1 && building.gameObject.activeInHierarchy)
                    {
                        player.transform.position = building.position;
                        game.Do("wait 0.1");
                    }
                }
                // Reaching level 2 shows the level-up text and a score pop-up and logs a
                // vibration. After 3 seconds the score, at least 8, comes wholly from buildings
                // and puts the player first.
                Assert.Equal(2, (int)player.HoleLevel);
                Assert.Contains("Tr_HoleUp: Level up!", game.Screen());
                Assert.Contains("FlapText: +", game.Screen());
                Assert.Contains("vibrate", game.Log);
                game.Do("wait 3");
                Assert.True((int)player.Score >= 8);
                Assert.Equal((int)player.Score, (int)player.EateBuildingScore);
                Assert.Contains("LabScore: 1 - " + player.Score + " pts  Player", game.Screen());
            }
        }

        [Fact]
        public void ABiggerHoleSwallowsASmallerOneThatComesBack()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                dynamic robot = game.Static("BlackHole.PlayerPool", "GetFirstRobot");
                // At level 5 the player eats the robot, a kill worth 10. The robot comes back
                // within 5 seconds.
                player.SetHole(5);
                player.transform.position = robot.transform.position;
                game.Do("wait 0.1");
                Assert.True((bool)robot.IsDead);
                string screen = game.Screen();
                Assert.Contains("Lab_KillPlayerTips: Kill! +10", screen);
                Assert.Contains("Lab_KillCount: Kills:1", screen);
                game.Do("wait 5");
                Assert.False((bool)robot.IsDead);
                // At level 10 the robot eats the player, whose view turns grey until the player
                // comes back within another 5 seconds.
                robot.SetHole(10);
                robot.transform.position = player.transform.position;
                game.Do("wait 0.1");
                Assert.True((bool)player.IsDead);
                Assert.Equal(1, (int)robot.BaseInfo.KillCount);
                // The label wraps the eater's name in its hole colour at size 48.
                Assert.Contains("KilledLabel: You were eaten by <color=#" + robot.HoleColor + "><size=48>" + robot.PlayerName + "</size></color>!", game.Screen());
                Assert.Contains("the view is grey", game.Screen());
                game.Do("wait 5");
                Assert.False((bool)player.IsDead);
                Assert.DoesNotContain("KilledLabel", game.Screen());
                Assert.DoesNotContain("the view is grey", game.Screen());
            }
        }

        [Fact]
        public void AClassicRoundLastsTwoMinutesAndEndsWithTheResults()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                // The clock starts at 02:00. A tip shows at 60 seconds left, a countdown of 10 at
                // 110 seconds, and the results at 120.
                Assert.Contains("Lab_DownTime: <size=50>02:00</size>", game.Screen());
                game.Do("wait 60");
                Assert.Contains("RestTimeTipsLabel: 60 seconds left", game.Screen());
                game.Do("wait 50");
                Assert.Contains("Lab_RestTimeTips: 10", game.Screen());
                game.Do("wait 10");
                string screen = game.Screen();
                // A score of 0 gives Try again and rank 7, last of the seven holes, with 1 star,
                // 10 coins and 1 exp. The round also counts towards PlayGameCount.
                Assert.Contains("== UiSettlementPanel\n  Lab_Title: Try again", screen);
                Assert.Contains("LabName: Player\n  LabScore: 0", screen);
                Assert.Contains("Lab_Xing: +1 stars\n  Lab_Glod: +10 coins", screen);
                Assert.Equal(10, (int)game.Data.CurCoin);
                Assert.Equal(1, (int)game.Data.CurExp);
                Assert.Equal(1, (int)game.Data.PlayGameCount);
                Assert.Equal(7, (int)game.Data.LastRank);
                // An ads callback for zailaiyiju with |0 leaves the results panel open.
                game.Static("SDKHandler", "Instance").AdsCallback("{\"senceName\":\"zailaiyiju|0\"}");
                game.Do("wait 1");
                Assert.Contains("== UiSettlementPanel", game.Screen());
                // The two Btn_LookAt clicks together raise coins from 10 to 20.
                game.Do("click Btn_LookAt", "click Btn_LookAt");
                Assert.Equal(20, (int)game.Data.CurCoin);
                // Continue returns to the menu, which shows the 20 coins and the exp bar at 5%,
                // that is 1 of the 20 exp level 1 needs.
                game.Do("wait 1.5", "click Btn_Continue", "wait 10.5");
                screen = game.Screen();
                Assert.DoesNotContain("UiSettlementPanel", screen);
                Assert.Contains("Lab_Coin: 20", screen);
                Assert.Contains("Img_Exp: 5%", screen);
            }
        }

        /// <summary>
        /// A score of 500, set after the countdown, wins the round: 20 stars and 100 coins. It also
        /// raises WinCount from 1 to 2, records 500 as the best score for map 0 and logs a
        /// score_300 event.
        /// </summary>
        [Fact]
        public void TheClassicWinnerKeepsTheBestScoreAndAWinStreak()
        {
            using (Game game = new Game())
            {
                game.Data.WinCount = 1;
                game.Do("click City", "wait 6");
                game.Find("BlackHole.Player").Score = 500;
                game.Do("wait 120");
                string screen = game.Screen();
                Assert.Contains("Lab_Title: Champion!", screen);
                Assert.Contains("Lab_Xing: +20 stars\n  Lab_Glod: +100 coins", screen);
                Assert.Equal(2, (int)game.Data.WinCount);
                Assert.Equal(500, (int)game.Data.GetMaxScore(0));
                Assert.Contains("score_300", game.Log);
            }
        }

        [Fact]
        public void InSurvivalSwallowedHolesLeaveAndTheSwallowedPlayerEndsTheRound()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Mode", "click Btn_Tr_2", "click City", "wait 5.5");
                // Survival starts with 19 survivors counted. A swallowed robot is deactivated
                // rather than revived, which leaves 18.
                Assert.Contains("Lab_DownTime: <size=36>Survivors:19</size>", game.Screen());
                dynamic player = game.Find("BlackHole.Player");
                dynamic robot = game.Static("BlackHole.PlayerPool", "GetFirstRobot");
                player.SetHole(5);
                player.transform.position = robot.transform.position;
                game.Do("wait 0.1");
                Assert.False((bool)robot.gameObject.activeInHierarchy);
                Assert.Contains("Survivors:18", game.Screen());
                // With score 100 and level 10, the eater swallows the player. That ends the round
                // at once at rank 2 with 60 coins.
                dynamic eater = LiveRobot(game);
                eater.Score = 100;
                eater.SetHole(10);
                eater.transform.position = player.transform.position;
                game.Do("wait 0.1");
                string screen = game.Screen();
                Assert.Contains("== UiSurvivalSettlementPanel\n  Lab_Title: You were eliminated", screen);
                Assert.Contains("Lab_BeEat: You were eaten by <color=#" + eater.HoleColor + "><size=60>" + eater.PlayerName + "</size></color>!", screen);
                Assert.Contains("Lab_Rank: 2\n", screen);
                Assert.Equal(60, (int)game.Data.CurCoin);
                // As in the classic round, an ads callback with |0 leaves the results open.
                game.Static("SDKHandler", "Instance").AdsCallback("{\"senceName\":\"zailaiyiju|0\"}");
                game.Do("wait 1");
                Assert.Contains("== UiSurvivalSettlementPanel", game.Screen());
            }
        }

        [Fact]
        public void SurvivalEndsFifteenSecondsAfterAHoleReachesLevelTwenty()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Mode", "click Btn_Tr_2", "click City", "wait 5.5");
                // Setting a live robot to level 20 starts the 15-second end. At 14 seconds the tip
                // reads 2 and no results show; 2 seconds later they do.
                LiveRobot(game).HoleLevel = 20;
                game.Do("wait 14");
                Assert.DoesNotContain("UiSurvivalSettlementPanel", game.Screen());
                Assert.Contains("Lab_RestTimeTips: 2", game.Screen());
                game.Do("wait 2");
                Assert.Contains("UiSurvivalSettlementPanel", game.Screen());
            }
        }

        [Fact]
        public void TheLastHoleInSurvivalWins()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Mode", "click Btn_Tr_2", "click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                player.SetHole(20);
                // LiveRobot is asked again after each swallow, so the loop ends when no active
                // robot remains.
                for (dynamic robot = LiveRobot(game); robot != null; robot = LiveRobot(game))
                {
                    player.transform.position = robot.transform.position;
                    game.Do("wait 0.05");
                }
                string screen = game.Screen();
                // Being the last hole gives rank 1 and counts a win.
                Assert.Contains("Lab_Title: Last hole standing!", screen);
                Assert.Contains("Lab_Rank: 1\n", screen);
                Assert.Equal(1, (int)game.Data.WinCount);
            }
        }

        [Fact]
        public void TheRobotsDifficultyFollowsEachRound()
        {
            using (Game game = new Game())
            {
                game.Data.StartOdds = 0;
                // The 126 seconds cover the 5.5-second start and the 120-second round. With
                // StartOdds 0, AiFlag starts with 200; with StartOdds 100, it starts with 100.
                game.Do("click City", "wait 126");
                Assert.StartsWith("200", (string)game.Static("BlackHole.CommonData", "AiFlag"));
                game.Data.StartOdds = 100;
                // The second round goes back to the menu, starts City and closes the panel that
                // the City click opens before playing out.
                game.Do("wait 1.5", "click Btn_Continue", "wait 10.5", "click City", "click Btn_Close", "wait 126");
                Assert.StartsWith("100", (string)game.Static("BlackHole.CommonData", "AiFlag"));
            }
        }

        /// <summary>
        /// Each map clamps the player inside its bounds. Moved to 500 on x and z (z stays 0 on
        /// Haidao), the hole must end up within 2 units below boundX and boundZ.
        /// </summary>
        [Theory]
        [InlineData("City", 124.5f, 124.5f)]
        [InlineData("Jurassic", 165f, 165f)]
        [InlineData("Changan", 114f, 114f)]
        [InlineData("Christmas", 120f, 165f)]
        [InlineData("Candyworld", 130f, 130f)]
        [InlineData("Haidao", 206f, 0f)]
        public void EachMapPlaysWithinItsOwnBounds(string map, float boundX, float boundZ)
        {
            using (Game game = new Game())
            {
                // Maps 1 to 5 are added as bought so that every map can be clicked.
                for (int i = 1; i < 6; i++)
                {
                    game.Data.AddCity(i, true);
                }
                game.Do("click " + map, "wait 5.5");
                Assert.Equal(map, (string)game.Static("BlackHole.CommonData", "SceneName"));
                dynamic player = game.Find("BlackHole.Player");
                player.transform.position = game.Vector3(500, 0, map == "Haidao" ? 0 : 500);
                game.Do("wait 0.1");
                Assert.InRange((float)player.transform.position.x, boundX - 2f, boundX);
                Assert.InRange((float)player.transform.position.z, boundZ - 2f, boundZ);
            }
        }

        [Fact]
        public void EverySecondRoundALockedMapIsOfferedForATrial()
        {
            using (Game game = new Game())
            {
                // PlayMapGameCount 1 makes the end of the round offer UiTryPlayMapPanel. Its
                // Btn_Unlock plays the offered map, whose scene name is column 1 of its
                // ScenesConfig row, without buying it, and a trial score of 50 is not kept as the
                // best.
                game.SetStatic("BlackHole.CommonData", "PlayMapGameCount", 1);
                game.Do("click City", "wait 126", "wait 1.5", "click Btn_Continue", "wait 10.5");
                Assert.Contains("== UiTryPlayMapPanel", game.Screen());
                int mapId = game.Find("BlackHole.UiTryPlayMapPanel").mapId;
                game.Do("click Btn_Unlock", "wait 5.5");
                Assert.Equal((string)game.Static("BlackHole.ConfigMgr", "ScenesConfig")[mapId.ToString()][1], (string)game.Static("BlackHole.CommonData", "SceneName"));
                Assert.False((bool)game.Data.IsBuyCity(mapId));
                game.Find("BlackHole.Player").Score = 50;
                game.Do("wait 121");
                Assert.Equal(0, (int)game.Data.GetMaxScore(mapId));
            }
        }

        [Fact]
        public void EveryThirdRoundALockedSkinIsOfferedForATrialOfThatRoundOnly()
        {
            using (Game game = new Game())
            {
                // PlaySkinGameCount 3 makes the City click offer UiGiftSkinPanel. Its trial skin,
                // with id 6 or more and not owned, is worn for that round only; the next round,
                // reached through the map trial offer, is back on skin 0.
                game.SetStatic("BlackHole.CommonData", "PlaySkinGameCount", 3);
                game.Do("click City");
                Assert.Contains("== UiGiftSkinPanel", game.Screen());
                game.Do("click Btn_Unlock", "wait 5.5");
                int skinId = game.Static("BlackHole.CommonData", "TryUsingSkinId");
                Assert.True(skinId >= 6);
                Assert.False((bool)game.Data.IsGetSkin(skinId));
                Assert.Matches("Player Player: level 1, score 0, at -?[0-9]+,-?[0-9]+, skin " + skinId + "\\b", game.Screen());
                game.SetStatic("BlackHole.CommonData", "PlayMapGameCount", 1);
                game.Do("wait 121", "wait 1.5", "click Btn_Continue", "wait 10.5", "click Btn_Unlock", "wait 5.5");
                Assert.Matches("Player Player: level 1, score 0, at -?[0-9]+,-?[0-9]+, skin 0\\b", game.Screen());
            }
        }

        [Fact]
        public void AdsPlayFromTheThirdRound()
        {
            using (Game game = new Game())
            {
                // From PlayGameCount 3, a round logs both the holebanner and shipinchaping ads.
                // Btn_Close dismisses the panel that the City click opens.
                game.Data.PlayGameCount = 3;
                game.Do("click City", "click Btn_Close", "wait 126", "wait 1.5", "click Btn_Continue", "wait 10.5");
                Assert.Contains("show ads holebanner", game.Log);
                Assert.Contains("show ads shipinchaping", game.Log);
            }
        }

        /// <summary>
        /// LiveRobot returns the first hole in GetPlayers whose name starts with Robot and that is
        /// still active, or null when none is left.
        /// </summary>
        private static dynamic LiveRobot(Game game)
        {
            foreach (dynamic hole in game.Static("BlackHole.PlayerPool", "GetPlayers"))
            {
                if (hole.name.StartsWith("Robot") && hole.gameObject.activeInHierarchy)
                {
                    return hole;
                }
            }
            return null;
        }
    }
}
