/*
 * Builds each level's objects by hand and turns text commands into calls on them. Run splits a
 * line, either steps the engine, makes the current car and an object touch, prints the scene, or
 * sends a named method to an active object, and always ends by calling Refresh. Refresh builds a
 * level only while Engine.Scene is empty, which is the case right after Application.LoadLevel has
 * ended the previous scene. The builders rely on new GameObject joining the scene at once.
 * Inactive prefabs stay out of play, and only their active clones move.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each scene the scripts load, with their fields wired as the inspector set
/// them, and passes the player's commands to them.
/// </summary>
public static class Game
{
    /// <summary>
    /// Runs one command: "step N", "hit object", "show", or "object method [true|false|number]".
    /// </summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries collapses runs of spaces, so a blank line gives zero words and does
        // nothing beyond the final Refresh.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word throws IndexOutOfRangeException and a bad number throws FormatException.
        // Either way the message is printed, the command is dropped, and Refresh still runs.
        try
        {
            if (words.Length == 0)
            {
            }
            else if (words[0] == "step")
            {
                Engine.Step(int.Parse(words[1]));
            }
            else if (words[0] == "hit")
            {
                Hit(GameObject.Find(words[1]));
            }
            else if (words[0] == "show")
            {
                Show();
            }
            else
            {
                GameObject receiver = GameObject.Find(words[0]);
                // The value is worked out before the receiver is checked, so a bad number fails
                // even for an unknown object. For example, "Controls GoLeftCar true" sends true,
                // "Menu NewRecord 0" sends 0, and two words send null.
                object value = words.Length < 3 ? null : bool.TryParse(words[2], out bool pressed) ? pressed : int.Parse(words[2]);
                if (receiver == null)
                {
                    Console.WriteLine("No active object " + words[0]);
                }
                else
                {
                    // Every behaviour on the object that has a method of that name is called, and
                    // methods without parameters ignore the value.
                    receiver.SendMessage(words[1], value);
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        // A command that loaded a level has left the scene empty, so its objects are built here
        // before the next command.
        Refresh();
    }

    /// <summary>
    /// The current car and the other object touch: each gets OnTriggerEnter with the other's collider.
    /// </summary>
    public static void Hit(GameObject other)
    {
        // All cars are built inactive, so a car is found only once something has set one active.
        GameObject car = Engine.Scene.FirstOrDefault(g => g.activeSelf && g.GetComponent<Car_Controller>() != null);
        if (car == null || other == null)
        {
            Console.WriteLine("Nothing to hit");
            return;
        }
        // An object without a Collider passes null to the other side.
        car.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        other.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
    }

    static void Show()
    {
        Console.WriteLine("Level " + Application.loadedLevelName);
        foreach (GameObject obj in Engine.Scene.Where(g => g.activeSelf))
        {
            Text text = obj.GetComponent<Text>();
            Console.WriteLine("  " + obj.name + " " + obj.transform.position + (text == null ? "" : " \"" + text.text + "\""));
        }
        // Missing keys print as 0 or as an empty string, since those are PlayerPrefs' defaults.
        Console.WriteLine("MyCoins " + PlayerPrefs.GetInt("MyCoins") + ", Record " + PlayerPrefs.GetInt("Record")
            + ", OpenCars \"" + PlayerPrefs.GetString("OpenCars") + "\", NowCar " + PlayerPrefs.GetInt("NowCar")
            + ", MyLevels \"" + PlayerPrefs.GetString("MyLevels") + "\"");
    }

    /// <summary>
    /// Builds the loaded level once a load has ended the objects of the one before.
    /// </summary>
    public static void Refresh()
    {
        // This check makes repeated calls harmless. A level name with no case below builds nothing
        // and leaves the scene empty, so later calls try again.
        if (Engine.Scene.Count > 0)
        {
            return;
        }
        switch (Application.loadedLevelName)
        {
            case "StartScene":
                GameObject menu = new GameObject("Menu");
                menu.AddComponent<ButtonController>();
                // RecordScript receives the label's GameObject, not its Text.
                menu.AddComponent<RecordScript>().tabletext = Label("RecordText", "").gameObject;
                BuyLevel buyLevel = menu.AddComponent<BuyLevel>();
                buyLevel.Button2 = new GameObject("Level2Lock");
                // With this price, 49 coins cannot buy the level and 50 can.
                buyLevel.Price = 50;
                break;
            case "RuleScene":
            case "BanScene":
                new GameObject("Menu").AddComponent<ButtonController>();
                break;
            case "GameScene1":
            case "GameScene2":
                BuildGame();
                break;
            case "Shop":
                BuildShop();
                break;
        }
    }

    static void BuildGame()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(20, 0, 0);
        target.transform.rotation = Quaternion.Euler(0, -90, 0);
        GameObject left = new GameObject("Left");
        GameObject right = new GameObject("Right");
        Text count = Label("Count", "0");
        GameObject panel = Inactive("Panel");
        GameObject recordPanel = Inactive("RecordPanel");
        // All four cars share one target, one pair of panels, one pair of steering objects and one
        // count label. The NowCar setting decides which car is driven.
        GameObject[] cars = new GameObject[4];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = Inactive("Car" + i);
            cars[i].AddComponent<Collider>();
            Car_Controller car = cars[i].AddComponent<Car_Controller>();
            car.target = target;
            car.speed = 10;
            car.targetSpeed = 5;
            car.Life = 3;
            car.panel = panel;
            car.RecordPanel = recordPanel;
            car.b1 = left;
            car.b2 = right;
            car.count = count;
        }
        LoadCar controls = new GameObject("Controls").AddComponent<LoadCar>();
        controls.Cars = cars;
        controls.Target = target;

        Road_Line_Spawner lines = new GameObject("LineSpawner").AddComponent<Road_Line_Spawner>();
        lines.line = Prefab("Line");
        // Lines come every 0.5 s, which is 25 steps of Engine.FixedStep (0.02 s).
        lines.delta = 0.5f;

        Spawner cubes = new GameObject("CubeSpawner").AddComponent<Spawner>();
        cubes.gameObject.AddComponent<SpawnPoint>();
        cubes.ob = new[] { Trigger("Cube"), Trigger("Cube2") };
        cubes.isSameTime = true;
        cubes.deltaTime = 1;

        Spawner coins = new GameObject("CoinSpawner").AddComponent<Spawner>();
        coins.gameObject.AddComponent<SpawnPoint>();
        coins.isSame = true;
        // The clones are named "CointObj(Clone)", which is the name that commands and finds must
        // use.
        coins.o = Trigger("CointObj");
        coins.o.AddComponent<RotateCoint>().speed = 90;
        coins.o.AddComponent<CoinCounter>();
        coins.o.AddComponent<CoinTake>();
        // Coins come at random intervals, with gaps checked to fall between 1 s and about 3 s.
        coins.MinDelay = 1;
        coins.MaxDelay = 3;
    }

    static void BuildShop()
    {
        ShopScript shop = new GameObject("Shop").AddComponent<ShopScript>();
        shop.Platform = new GameObject("Platform");
        // Car1 to Car4 point to the same four objects as the array.
        shop.Cars = new GameObject[4];
        for (int i = 0; i < shop.Cars.Length; i++)
        {
            shop.Cars[i] = new GameObject("Car" + i);
        }
        shop.Car1 = shop.Cars[0];
        shop.Car2 = shop.Cars[1];
        shop.Car3 = shop.Cars[2];
        shop.Car4 = shop.Cars[3];
        shop.costText = Label("Cost", "");
        shop.MyC = Label("Coins", "");
        shop.BuyButton = Label("BuyButton", "");
        shop.CarPrice = new[] { 0, 100, 200, 300 };
    }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Inactive(string name)
    {
        GameObject obj = new GameObject(name);
        // An inactive object stays in Engine.Scene, but Find and Step skip it.
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// A prefab, kept inactive and out of play, that moves along its right once spawned.
    /// </summary>
    static GameObject Prefab(string name)
    {
        // Instantiate copies every component except the Transform onto an active clone. The prefab
        // itself never runs.
        GameObject prefab = Inactive(name);
        // At 10 units per second, one step moves a clone 0.2.
        prefab.AddComponent<MoveBuildings>().speed = 10;
        return prefab;
    }

    static GameObject Trigger(string name)
    {
        GameObject prefab = Prefab(name);
        // MemberwiseClone copies isTrigger into each clone.
        prefab.AddComponent<Collider>().isTrigger = true;
        return prefab;
    }
}
