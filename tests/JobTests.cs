/*
 * Each test plays one of the game's jobs through the example's commands. The constructor resets
 * all static state first: saved values, the ad flags, network reachability and the car counters.
 * Load ends the scene, builds the new level with Game.Refresh and runs some steps. Each test then
 * drives the game with Game.Run or Engine.Step and checks saved values, ad counts, scene objects
 * and label texts. Parallel runs are turned off because the engine, PlayerPrefs and Advertisement
 * are all static.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, played through the example's scenes and commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before each one.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.isSupported = true;
        Advertisement.isInitialized = false;
        Advertisement.shown = 0;
        // Reachability is set here because otherwise it would depend on the machine running the
        // tests.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Car_Controller.counter = 0;
        // The private ad counter is cleared through reflection so that the every-fourth-run-end
        // count starts again for each test.
        typeof(Car_Controller).GetField("ADScounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
    }

    /// <summary>
    /// The default single step runs Start on the new objects. With zero steps, nothing has started
    /// yet.
    /// </summary>
    static void Load(string level, int steps = 1)
    {
        Application.LoadLevel(level);
        Game.Refresh();
        Engine.Step(steps);
    }

    /// <summary>
    /// This throws if no active object has the name, so a missing label fails the test.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static List<GameObject> Active(string name) => Engine.Scene.Where(g => g.activeSelf && g.name == name).ToList();

    /// <summary>
    /// Both cube prefabs are counted through their clone names. The inactive prefabs lack "(Clone)"
    /// and are left out.
    /// </summary>
    static int Cubes() => Engine.Scene.Count(g => g.activeSelf && g.name.StartsWith("Cube") && g.name.EndsWith("(Clone)"));

    [Fact]
    public void StartButtonsLoadTheLevelOnlyWhenTheNetworkIsReachable()
    {
        Load("StartScene");
        Game.Run("Menu StartButtonScript1");
        Assert.Equal("GameScene1", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Controls"));
        Load("StartScene");
        Game.Run("Menu StartButtonScript2");
        Assert.Equal("GameScene2", Application.loadedLevelName);

        Load("StartScene");
        // The network is changed after the menu has loaded, so only the button press sees it
        // offline.
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Run("Menu StartButtonScript2");
        Assert.Equal("BanScene", Application.loadedLevelName);
    }

    [Fact]
    public void MenuStartsAdsOrBansWhenOfflineWithoutThem()
    {
        Load("StartScene");
        Assert.True(Advertisement.isInitialized);

        // A second Load reruns the menu's Start with no ad support and no network.
        Advertisement.isInitialized = false;
        Advertisement.isSupported = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("StartScene");
        Assert.Equal("BanScene", Application.loadedLevelName);
        Assert.False(Advertisement.isInitialized);
    }

    [Fact]
    public void ButtonsMoveBetweenScreens()
    {
        Load("StartScene");
        Game.Run("Menu ShopButton");
        Assert.Equal("Shop", Application.loadedLevelName);
        Game.Run("Shop BackButton");
        Assert.Equal("StartScene", Application.loadedLevelName);
        Game.Run("Menu RuleButton");
        Assert.Equal("RuleScene", Application.loadedLevelName);
        Game.Run("Menu BackButton");
        // Finding the lock shows that Run's Refresh rebuilt the start menu.
        Assert.NotNull(GameObject.Find("Level2Lock"));

        // Two steps are needed because each step lists only behaviours of objects that are active
        // when it begins. An object activated during the first step starts in the second.
        Load("GameScene1", 2);
        Game.Run("Car0 QuitGame");
        Assert.Equal("StartScene", Application.loadedLevelName);
        Load("GameScene1");
        Game.Run("Controls QuitGame");
        Assert.NotNull(GameObject.Find("Level2Lock"));

        Game.Run("Menu ExitButtonScript");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void CoinsForAnAdOnlyWhenOneIsReady()
    {
        Load("StartScene");
        Game.Run("Menu GetCoinsButton");
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(20, PlayerPrefs.GetInt("MyCoins"));

        Advertisement.isInitialized = false;
        // Advertisement.IsReady returns isInitialized, so no ad is ready now. The count and the
        // coins must stay the same.
        Game.Run("Menu GetCoinsButton");
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(20, PlayerPrefs.GetInt("MyCoins"));
    }

    [Fact]
    public void RecordShowsAndOwnedCarsMoveUpOnce()
    {
        PlayerPrefs.SetInt("Record", 7);
        // The owned-car string is expected to shift once, from "012" to "023", and Version marks
        // that the shift is done. The second Load checks that it is not repeated.
        PlayerPrefs.SetString("OpenCars", "012");
        Load("StartScene");
        Assert.Equal("Record: 7", Text("RecordText"));
        Assert.Equal("023", PlayerPrefs.GetString("OpenCars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Version"));
        Load("StartScene");
        Assert.Equal("023", PlayerPrefs.GetString("OpenCars"));

        PlayerPrefs.SetInt("Record", 9);
        Game.Run("Menu NewRecord 0");
        Assert.Equal("Record: 9", Text("RecordText"));
    }

    [Fact]
    public void BuyLevelTwoWithEnoughCoins()
    {
        PlayerPrefs.SetInt("MyCoins", 49);
        Load("StartScene");
        Game.Run("Menu BuyLevel2");
        // The purchase is checked after a step, which gives the menu's Update a chance to react.
        Game.Run("step 1");
        Assert.Equal("", PlayerPrefs.GetString("MyLevels"));
        Assert.NotNull(GameObject.Find("Level2Lock"));

        PlayerPrefs.SetInt("MyCoins", 50);
        Load("StartScene");
        Game.Run("Menu BuyLevel2");
        Game.Run("step 1");
        Assert.Equal("2", PlayerPrefs.GetString("MyLevels"));
        Assert.Equal(0, PlayerPrefs.GetInt("MyCoins"));
        Assert.Null(GameObject.Find("Level2Lock"));

        // When the menu is built again after a purchase, the lock must go away too.
        Load("StartScene", 2);
        Assert.Null(GameObject.Find("Level2Lock"));
    }

    [Fact]
    public void OnlyTheChosenCarIsDriven()
    {
        PlayerPrefs.SetInt("NowCar", 2);
        Load("GameScene1", 2);
        Assert.True(GameObject.Find("Car2").activeSelf);
        // The cars that were not chosen must leave the scene completely, not just become inactive.
        Assert.DoesNotContain(Engine.Scene, g => g.name == "Car0" || g.name == "Car1" || g.name == "Car3");
    }

    [Fact]
    public void SteeringMovesTheTargetWithinTheLanesAndTheCarFollows()
    {
        Load("GameScene1");
        Transform target = GameObject.Find("Target").transform;
        Transform car = GameObject.Find("Car0").transform;
        Game.Run("Controls GoLeftCar true");
        // 200 steps is 4 s. The target ends near z −4.2 and stays there, and the car keeps x 20
        // while following the target's z.
        Game.Run("step 200");
        Assert.InRange(target.position.z, -4.25f, -4.14f);
        Assert.Equal(20, car.position.x);
        Assert.Equal(target.position.z, car.position.z);

        Game.Run("Controls GoRightCar true");
        Game.Run("step 200");
        Assert.InRange(target.position.z, 4.26f, 4.37f);
        Game.Run("Controls GoRightCar false");
        // Releasing the button must leave the target at the same spot.
        Game.Run("step 10");
        Assert.InRange(target.position.z, 4.26f, 4.37f);
        Assert.Equal(target.position.z, car.position.z);
    }

    [Fact]
    public void CarTwoKeepsItsRotation()
    {
        PlayerPrefs.SetInt("NowCar", 2);
        Load("GameScene1", 5);
        Quaternion rotation = GameObject.Find("Car2").transform.rotation;
        Quaternion expected = Quaternion.Euler(-90, 90, 0);
        // The rotation is compared component by component, with no tolerance.
        Assert.Equal(new[] { expected.x, expected.y, expected.z, expected.w }, new[] { rotation.x, rotation.y, rotation.z, rotation.w });
    }

    [Fact]
    public void CollectingACoinCountsIt()
    {
        Load("GameScene1", 2);
        Game.Run("CoinSpawner Spawn");
        Game.Run("hit CointObj(Clone)");
        Game.Run("step 1");
        Assert.Equal("1", Text("Count"));
        Assert.Equal(1, Car_Controller.counter);
        Assert.Empty(Active("CointObj(Clone)"));
    }

    /// <summary>
    /// Engine.Scene.Last() is the clone just spawned, because new objects are appended. The closing
    /// step carries out the destroys that the hits asked for.
    /// </summary>
    static void HitCubes(int cubes)
    {
        for (int i = 0; i < cubes; i++)
        {
            Game.Run("CubeSpawner Spawn");
            Game.Hit(Engine.Scene.Last());
        }
        Game.Run("step 1");
    }

    [Fact]
    public void TheLastLifeEndsTheRunWithANewRecord()
    {
        PlayerPrefs.SetInt("MyCoins", 5);
        Load("GameScene1", 2);
        // The run's score is set to 3, so the record and the coins can be traced.
        Car_Controller.counter = 3;
        HitCubes(2);
        Assert.Equal(0, Cubes());
        Assert.True(GameObject.Find("Car0").activeSelf);

        HitCubes(1);
        // The run ends on the third hit, because each car is built with Life 3. The record takes
        // the score 3, and the coins go 5 + 3 = 8.
        Assert.Equal(3, PlayerPrefs.GetInt("Record"));
        Assert.Equal(8, PlayerPrefs.GetInt("MyCoins"));
        Assert.Equal(0, Car_Controller.counter);
        Assert.NotNull(GameObject.Find("RecordPanel"));
        Assert.Null(GameObject.Find("Panel"));
        Assert.Null(GameObject.Find("Left"));
        Assert.Null(GameObject.Find("Right"));
        Assert.Null(GameObject.Find("Car0"));
    }

    [Fact]
    public void ARunThatBeatsNoRecordShowsThePanelAndEveryFourthRunEndShowsAnAd()
    {
        // A score equal to the record of 3 does not beat it. Four runs at 3 each add 3 × 4 = 12
        // coins.
        PlayerPrefs.SetInt("Record", 3);
        for (int run = 1; run <= 4; run++)
        {
            Load("GameScene1", 2);
            Car_Controller.counter = 3;
            HitCubes(3);
            Assert.NotNull(GameObject.Find("Panel"));
            Assert.Null(GameObject.Find("RecordPanel"));
            Assert.Equal(run == 4 ? 1 : 0, Advertisement.shown);
        }
        Assert.Equal(3, PlayerPrefs.GetInt("Record"));
        Assert.Equal(12, PlayerPrefs.GetInt("MyCoins"));

        // No ad is ready on the 4th run end: the first later run end with one shows it.
        Advertisement.isSupported = false;
        for (int run = 1; run <= 5; run++)
        {
            // With support off, an ad is ready only on the fifth run, when isInitialized is true.
            // That run's end shows the ad that was held back from the fourth, so two ads have been
            // shown in all.
            Advertisement.isInitialized = run == 5;
            Load("GameScene1", 2);
            HitCubes(3);
        }
        Assert.Equal(2, Advertisement.shown);
    }

    [Fact]
    public void ShopShowsOneCarWithItsPriceAndStopsAtBothEnds()
    {
        PlayerPrefs.SetInt("MyCoins", 30);
        PlayerPrefs.SetInt("NowCar", 1);
        PlayerPrefs.SetString("OpenCars", "12");
        Load("Shop");
        Assert.Equal("Coins: 30", Text("Coins"));
        Assert.Equal(new[] { "0", "Buy" }, new[] { Text("Cost"), Text("BuyButton") });
        Game.Run("Shop BackCar");
        Assert.Equal("Car0", Engine.Scene.Single(g => g.activeSelf && g.name.StartsWith("Car")).name);

        string[] shown = new string[4];
        for (int i = 0; i < shown.Length; i++)
        {
            Game.Run("Shop NextCar");
            // Each entry records the one active object named Car…, the cost label and the button
            // label.
            shown[i] = Engine.Scene.Single(g => g.activeSelf && g.name.StartsWith("Car")).name + " " + Text("Cost") + " " + Text("BuyButton");
        }
        // The repeated last entry shows that NextCar stops at Car3.
        Assert.Equal(new[] { "Car1  Now", "Car2  Take", "Car3 500 Buy", "Car3 500 Buy" }, shown);

        PlayerPrefs.SetString("OpenCars", "");
        Load("Shop");
        Game.Run("Shop NextCar");
        Assert.Equal("100", Text("Cost"));
        Game.Run("Shop NextCar");
        Assert.Equal("300", Text("Cost"));
        Game.Run("Shop NextCar");
        Assert.Equal("600", Text("Cost"));
    }

    [Fact]
    public void BuyingACarTakesCoinsAndTakingAnOwnedCarMakesItCurrent()
    {
        PlayerPrefs.SetInt("MyCoins", 150);
        Load("Shop");
        Game.Run("Shop NextCar");
        Game.Run("Shop BuyCar");
        Assert.Equal("01", PlayerPrefs.GetString("OpenCars"));
        // Buying car 1 costs 100, so the coins go from 150 to 50.
        Assert.Equal(50, PlayerPrefs.GetInt("MyCoins"));
        Assert.Equal("Coins: 50", Text("Coins"));
        Assert.Equal("Take", Text("BuyButton"));

        Game.Run("Shop NextCar");
        Assert.Equal("200", Text("Cost"));
        Game.Run("Shop BuyCar");
        // At 50 coins the 200 car cannot be bought, and nothing changes.
        Assert.Equal("01", PlayerPrefs.GetString("OpenCars"));
        Assert.Equal(50, PlayerPrefs.GetInt("MyCoins"));
        Assert.Equal("Buy", Text("BuyButton"));

        Game.Run("Shop BackCar");
        Game.Run("Shop BuyCar");
        Assert.Equal(1, PlayerPrefs.GetInt("NowCar"));
        Assert.Equal("Now", Text("BuyButton"));
    }

    [Fact]
    public void BreakSetResetsTheGarage()
    {
        PlayerPrefs.SetString("OpenCars", "01");
        PlayerPrefs.SetInt("NowCar", 1);
        Load("Shop");
        Game.Run("Shop BreakSet");
        Assert.Equal("", PlayerPrefs.GetString("OpenCars"));
        Assert.Equal(0, PlayerPrefs.GetInt("NowCar"));
        Assert.Equal("Buy", Text("BuyButton"));
        // BuyCar is called directly on the script. Afterwards the saved string must hold car 0
        // again.
        GameObject.Find("Shop").GetComponent<ShopScript>().BuyCar();
        Assert.Equal("0", PlayerPrefs.GetString("OpenCars"));
    }

    [Fact]
    public void SpawnersFillTheRoadOnTime()
    {
        Load("GameScene1");
        Assert.Single(Active("Line(Clone)"));
        // Load's step plus 24 steps makes 25 steps in all. The 26th step, at 0.5 s, adds the
        // second line.
        Game.Run("step 24");
        Assert.Single(Active("Line(Clone)"));
        Game.Run("step 1");
        Assert.Equal(2, Active("Line(Clone)").Count);

        Assert.Equal(0, Cubes());
        // After 51 steps (1.02 s) one cube has come, and after 101 steps (2.02 s) a second.
        Game.Run("step 25");
        Assert.Equal(1, Cubes());
        Game.Run("step 50");
        Assert.Equal(2, Cubes());
    }

    [Fact]
    public void RandomSpawnsComeFromEveryPrefab()
    {
        Load("GameScene1");
        // With 40 random picks between two prefabs, each one is almost sure to appear.
        for (int i = 0; i < 40; i++)
        {
            Game.Run("CubeSpawner Spawn");
        }
        Assert.NotEmpty(Active("Cube(Clone)"));
        Assert.NotEmpty(Active("Cube2(Clone)"));
    }

    [Fact]
    public void CoinsComeAfterRandomDelaysBetweenTheLimits()
    {
        // Zero steps keeps the clock at 0, so the first gap is measured from the start.
        Load("GameScene1", 0);
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<float> times = new List<float> { Time.time };
        for (int i = 0; i < 1000; i++)
        {
            Engine.Step(1);
            // HashSet.Add returns true only the first time, so each coin's time is recorded once.
            foreach (GameObject coin in Active("CointObj(Clone)").Where(seen.Add))
            {
                times.Add(Time.time);
            }
        }
        Assert.True(times.Count > 6);
        for (int i = 1; i < times.Count; i++)
        {
            // The limits are 1 s and 3 s, widened by float error and by one 0.02 s step.
            Assert.InRange(times[i] - times[i - 1], 0.999f, 3.021f);
        }
    }

    [Fact]
    public void SceneryMovesTurnsAndGoes()
    {
        Load("GameScene1", 0);
        Collider car0 = Engine.Scene.First(g => g.name == "Car0").GetComponent<Collider>();
        Collider car3 = Engine.Scene.First(g => g.name == "Car3").GetComponent<Collider>();
        Game.Run("step 1");
        GameObject line = GameObject.Find("Line(Clone)");
        Game.Run("step 1");
        Assert.Equal(0.2f, line.transform.position.x, 4);
        Game.Run("step 148");
        Assert.Contains(line, Engine.Scene);
        Game.Run("step 1");
        Assert.DoesNotContain(line, Engine.Scene);

        Game.Run("CoinSpawner Spawn");
        GameObject coin = Engine.Scene.Last();
        Game.Run("step 1");
        Assert.NotEqual(0, coin.transform.rotation.z);
        // The coin must stay after touching Car0 and go after touching Car3.
        coin.SendMessage("OnTriggerEnter", car0);
        Game.Run("step 1");
        Assert.Contains(coin, Engine.Scene);
        coin.SendMessage("OnTriggerEnter", car3);
        Game.Run("step 1");
        Assert.DoesNotContain(coin, Engine.Scene);

        Load("Shop");
        // A rotation component that is not zero shows that the shop's platform and car have
        // turned.
        Assert.NotEqual(0, GameObject.Find("Platform").transform.rotation.y);
        Assert.NotEqual(0, GameObject.Find("Car0").transform.rotation.z);
    }
}
