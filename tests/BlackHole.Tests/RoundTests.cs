// A round of play, classic and survival, with its results.
namespace BlackHole.Tests
{
    using Xunit;

    public class RoundTests
    {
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
                Assert.Equal(6, (int)game.Static("BlackHole.PlayerPool", "GetPlayers").Count - 1);
            }
        }

        [Fact]
        public void DraggingSteersThePlayerWithinTheMapBounds()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                float x = player.transform.position.x;
                float z = player.transform.position.z;
                game.Do("drag 0 100", "wait 1");
                Assert.InRange((float)player.transform.position.z - z, 9f, 12f);
                Assert.InRange((float)player.transform.position.x - x, -0.1f, 0.1f);
                game.Do("drag -100 0", "wait 30");
                Assert.InRange((float)player.transform.position.x, -124.5f, -118f);
                game.Do("release", "wait 1");
                Assert.InRange((float)player.transform.position.x, -124.5f, -118f);
            }
        }

        [Fact]
        public void HolesSwallowWhatFitsAndGrowByLevels()
        {
            using (Game game = new Game(android: true))
            {
                game.Do("click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                foreach (dynamic building in player.ChaseBuildings.ToArray())
                {
                    if ((int)player.HoleLevel == 1 && building.gameObject.activeInHierarchy)
                    {
                        player.transform.position = building.position;
                        game.Do("wait 0.1");
                    }
                }
                Assert.Equal(2, (int)player.HoleLevel);
                Assert.Contains("Tr_HoleUp: Level up!", game.Screen());
                Assert.Contains("FlapText: +", game.Screen());
                Assert.Contains("vibrate", game.Log);
                game.Do("wait 3");
                Assert.True((int)player.Score >= 8);
                Assert.Contains("LabScore: 1 - " + player.Score + " pts  Player", game.Screen());
            }
        }
    }
}
