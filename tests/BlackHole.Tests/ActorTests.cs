// Map actors, level tools, the DOTween demo components, languages and the Android SDK.
namespace BlackHole.Tests
{
    using System.Globalization;
    using Xunit;

    public class ActorTests
    {
        [Fact]
        public void PeopleWalkRunFromHolesAndCountWhenSwallowed()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                dynamic person = game.Find("BlackHole.PersonActor");
                dynamic player = game.Find("BlackHole.Player");
                float x = person.transform.position.x;
                float z = person.transform.position.z;
                // Over 2 s of walking, the moves along x and z must add up to between 2.9 and 3.1.
                // That is about 1.5 units a second if the walk keeps to one axis.
                game.Do("wait 2");
                Assert.Equal("Walk", (string)person.CurrentAnim);
                Assert.InRange(System.Math.Abs((float)person.transform.position.x - x) + System.Math.Abs((float)person.transform.position.z - z), 2.9f, 3.1f);
                // With the hole 5 units away along z, the person must switch from Walk to Run
                // within 0.2 s.
                player.transform.position = person.transform.position + game.Vector3(0, 0, 5);
                game.Do("wait 0.2");
                Assert.Equal("Run", (string)person.CurrentAnim);
                // A hole placed on the person's spot must swallow them within 3 s: the object goes
                // inactive, one person and no police are counted, and the saved best for people
                // eaten becomes 1.
                player.transform.position = person.transform.position;
                game.Do("wait 3");
                Assert.False((bool)person.gameObject.activeInHierarchy);
                Assert.Equal(1, (int)player.BaseInfo.PeopleCount);
                Assert.Equal(0, (int)player.BaseInfo.PoliceCount);
                Assert.Equal(1, (int)game.Data.EatePeopleMaxCount);
                dynamic police = null;
                // The loop keeps the last active entry named 1008 among ChaseBuildings. If none
                // matches, police stays null and the next line throws.
                foreach (dynamic candidate in player.ChaseBuildings)
                {
                    police = candidate.name == "1008" && candidate.gameObject.activeInHierarchy ? candidate : police;
                }
                player.transform.position = police.position;
                game.Do("wait 3");
                // Swallowing that entry raises the people count to 2 as well as the police count
                // to 1, so a police is counted under both.
                Assert.Equal(2, (int)player.BaseInfo.PeopleCount);
                Assert.Equal(1, (int)player.BaseInfo.PoliceCount);
            }
        }

        [Fact]
        public void CarsDriveAndCountWhenSwallowed()
        {
            using (Game game = new Game())
            {
                game.Do("click City", "wait 5.5");
                dynamic car = game.Find("BlackHole.CarActor");
                dynamic player = game.Find("BlackHole.Player");
                // In 1 s the car must move between 5.9 and 6.1 along z, about 6 units a second.
                float z = car.transform.position.z;
                game.Do("wait 1");
                Assert.InRange(System.Math.Abs((float)car.transform.position.z - z), 5.9f, 6.1f);
                player.transform.position = car.transform.position;
                game.Do("wait 3");
                // Within 3 s of the hole reaching it, the car must be gone and counted once, and
                // the saved best for cars eaten must be 1.
                Assert.False((bool)car.gameObject.activeInHierarchy);
                Assert.Equal(1, (int)player.BaseInfo.CarCount);
                Assert.Equal(1, (int)game.Data.EateCarMaxCount);
            }
        }

        [Fact]
        public void ShipsSailAndComeBackToBeSwallowedAgain()
        {
            using (Game game = new Game())
            {
                game.Data.AddCity(1, true);
                game.Do("click Haidao", "wait 5.5");
                dynamic ship = game.Find("ShipTrigger");
                dynamic player = game.Find("BlackHole.Player");
                float z = ship.transform.position.z;
                game.Do("wait 1");
                Assert.NotEqual(z, (float)ship.transform.position.z);
                // The ship has just been shown to move. A level-10 hole set on its spot must then
                // swallow it within 2 s.
                player.SetHole(10);
                player.transform.position = ship.transform.position;
                game.Do("wait 2");
                Assert.False((bool)ship.gameObject.activeInHierarchy);
                // Two more seconds must bring the ship back, active and moving again, so it can be
                // swallowed a second time.
                game.Do("wait 2");
                Assert.True((bool)ship.gameObject.activeInHierarchy);
                z = ship.transform.position.z;
                game.Do("wait 1");
                Assert.NotEqual(z, (float)ship.transform.position.z);
                player.transform.position = ship.transform.position;
                game.Do("wait 2");
                Assert.False((bool)ship.gameObject.activeInHierarchy);
                // Calling ReStart with the ship's name, through the Instance value of
                // ShipAIManager, must mark it dead at once, and the flag must clear within 2.1 s.
                game.Static("ShipAIManager", "Instance").ReStart((string)ship.name);
                Assert.True((bool)ship.isDead);
                game.Do("wait 2.1");
                Assert.False((bool)ship.isDead);
            }
        }

        [Fact]
        public void ASwallowedDinosaurComesBackToBeSwallowedAgain()
        {
            using (Game game = new Game())
            {
                game.Data.AddCity(2, true);
                game.Do("click Jurassic", "wait 5.5");
                dynamic dinosaur = game.Find("BlackHole.DinosaurTrigger");
                dynamic player = game.Find("BlackHole.Player");
                player.SetHole(10);
                player.transform.position = dinosaur.transform.position;
                // The dinosaur goes through the same cycle as the ship, with 2.5 s allowed for
                // each swallow: gone, back within 2 s, then swallowed again at its new spot.
                game.Do("wait 2.5");
                Assert.False((bool)dinosaur.gameObject.activeInHierarchy);
                game.Do("wait 2");
                Assert.True((bool)dinosaur.gameObject.activeInHierarchy);
                player.transform.position = dinosaur.transform.position;
                game.Do("wait 2.5");
                Assert.False((bool)dinosaur.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void InSurvivalBuildingsComeBackAfterThirtySecondsButPeopleDoNot()
        {
            using (Game game = new Game())
            {
                game.Do("click Btn_Mode", "click Btn_Tr_2", "click City", "wait 5.5");
                dynamic player = game.Find("BlackHole.Player");
                dynamic person = game.Find("BlackHole.PersonActor");
                dynamic building = null;
                player.SetHole(5);
                // The loop keeps the last entry named 3011, whether active or not.
                foreach (dynamic candidate in player.ChaseBuildings)
                {
                    building = candidate.name == "3011" ? candidate : building;
                }
                // The start position is read before the hole moves onto the building, so it can be
                // compared once the building comes back.
                var start = building.position;
                player.transform.position = building.position;
                // The hole stops on the building for 0.1 s and then sits on the person for 3 s,
                // after which both must be inactive.
                game.Do("wait 0.1");
                player.transform.position = person.transform.position;
                game.Do("wait 3");
                Assert.False((bool)building.gameObject.activeInHierarchy);
                Assert.False((bool)person.gameObject.activeInHierarchy);
                // The hole moves away from the start spot before the 30 s wait. After the wait,
                // the building must be back at the same x and z while the person stays gone.
                player.transform.position = game.Vector3(0, 0, -100);
                game.Do("wait 30");
                Assert.True((bool)building.gameObject.activeInHierarchy);
                Assert.Equal(start.x, (float)building.position.x);
                Assert.Equal(start.z, (float)building.position.z);
                Assert.False((bool)person.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void TheLevelToolsWorkOnAPlaceholderLevel()
        {
            using (Game game = new Game())
            {
                game.Do("click City");
                dynamic tools = game.Find("SceneTools");
                // box is the first child of the object named building under the tools. At first,
                // the number of Rigidbody components under tools must equal the number of
                // BaseBuilding ones.
                dynamic box = tools.transform.Find("building").GetChild(0);
                int buildings = game.Count(tools, "BlackHole.BaseBuilding");
                Assert.Equal(buildings, game.Count(tools, "UnityEngine.Rigidbody"));
                // ClearAllRigidbody must leave neither Rigidbody nor BaseBuilding components under
                // the tools.
                tools.ClearAllRigidbody();
                Assert.Equal(0, game.Count(tools, "UnityEngine.Rigidbody"));
                Assert.Equal(0, game.Count(tools, "BlackHole.BaseBuilding"));
                // The tag is reset to Untagged first, so that finding building afterwards proves
                // SetTagName wrote it.
                box.gameObject.tag = "Untagged";
                tools.SetTagName();
                Assert.Equal("building", (string)box.gameObject.tag);
                tools.AddRigidbodyToBuilding();
                Assert.Equal(buildings, game.Count(tools, "UnityEngine.Rigidbody"));
                // The layer is reset to 0 first, so that layer 8 afterwards proves
                // SetBuildingAttribute set it.
                box.gameObject.layer = 0;
                tools.SetBuildingAttribute();
                Assert.Equal(8, (int)box.gameObject.layer);
                tools.ClearRigidbodyByTagName();
                Assert.Equal(0, game.Count(tools, "UnityEngine.Rigidbody"));
                // LoadBuildings must put 20 children under CreatePlayerPosition, and
                // ClearBuildings must then empty BuildingAreaList.
                tools.LoadBuildings();
                Assert.Equal(20, (int)tools.CreatePlayerPosition.childCount);
                tools.ClearBuildings();
                Assert.Equal(0, (int)tools.BuildingAreaList.Count);
            }
        }

        [Fact]
        public void TheTweenDemoComponentsMoveTheirTargets()
        {
            using (Game game = new Game())
            {
                dynamic basics = game.NewObject("Basics", "Basics");
                basics.cubeA = game.NewObject("A").transform;
                basics.cubeB = game.NewObject("B").transform;
                dynamic sequences = game.NewObject("Sequences", "Sequences");
                sequences.target = game.NewObject("Target").transform;
                game.Do("wait 1");
                // After 1 s, cubeA must be at x -2 and cubeB at y 2, each compared after rounding
                // to 2 decimal places. After 2 s, cubeA must be back to between -0.1 and 0.
                Assert.Equal(-2f, (float)basics.cubeA.position.x, 2);
                Assert.Equal(2f, (float)basics.cubeB.position.y, 2);
                game.Do("wait 1");
                Assert.InRange((float)basics.cubeA.position.x, -0.1f, 0f);
                // At 2 s the Sequences target must be at y 2 and x 4, with a y scale of 0.2 and a
                // y rotation of 135 degrees. At 4 s its x must be back to between 0 and 0.1 and
                // its y scale to between 0.95 and 1.
                Assert.Equal(2f, (float)sequences.target.position.y, 2);
                Assert.Equal(4f, (float)sequences.target.position.x, 2);
                Assert.Equal(0.2f, (float)sequences.target.localScale.y, 2);
                Assert.Equal(135f, (float)sequences.target.rotation.eulerAngles.y, 1);
                game.Do("wait 2");
                Assert.InRange((float)sequences.target.position.x, 0f, 0.1f);
                Assert.InRange((float)sequences.target.localScale.y, 0.95f, 1f);
            }
        }

        [Fact]
        public void TheLanguageFollowsTheSystem()
        {
            // The UI culture is saved here and put back in finally, so it is restored even when an
            // assert fails.
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                // Each Game is created only after its culture is set. zh-CN must show the title in
                // simplified characters and zh-TW in traditional ones, in the name-colon-text form
                // that the screen command gives a Text.
                CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
                using (Game game = new Game())
                {
                    Assert.Contains("Title: 黑洞大作战", game.Screen());
                }
                CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
                using (Game game = new Game())
                {
                    Assert.Contains("Title: 黑洞大作戰", game.Screen());
                }
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void OnAndroidTheGameGoesThroughTheNativeSdk()
        {
            // With android set, the log must show the getAdsServerConfig call made through
            // AndroidJava. The screen must also list no button or toggle named Btn_FreeCoin, since
            // such entries appear in square brackets.
            using (Game game = new Game(android: true))
            {
                Assert.Contains("[AndroidJava] com.alnodex.SoulSdk.getAdsServerConfig", game.Log);
                Assert.DoesNotContain("[Btn_FreeCoin]", game.Screen());
            }
        }

    }
}
