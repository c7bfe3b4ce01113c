// The engine's part: the build list, one builder per scene that creates and wires the scene's
// objects as the editor would, and the level configuration that the level-list package reads.
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders for the engine's build list. Each one runs when the engine loads its scene, after
/// every object of the previous scene has been destroyed, and fills the static fields below for the
/// host to reach.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sizes the per-level arrays in GamePlay and the level list in Configuration. Level n carries
    /// the argument string n - 1, so Level 1 has "0" and Level 20 has "19", matching the arrays'
    /// indexes 0 to 19.
    /// </summary>
    public const int LevelCount = 20;
    /// <summary>
    /// The shop's vehicles and the gameplay cars are both built from this list in the same order,
    /// so index i names the same car in both.
    /// </summary>
    public static readonly string[] CarNames = { "Car_1", "Car5", "Car_43", "Car_54", "Car_5", "Car_6" };

    // What the player can see or reach in the scene built last.
    public static readonly List<GameObject> Panels = new List<GameObject>();
    /// <summary>
    /// Holds the two traffic cars of the last GamePlay build; it is cleared and refilled each time
    /// that scene is built.
    /// </summary>
    public static readonly List<GameObject> Traffic = new List<GameObject>();
    /// <summary>
    /// Each of these is set by the builder of the scene that made it. Once another scene loads, its
    /// object is destroyed and then compares equal to null.
    /// </summary>
    public static RCC_Demo Shop;
    public static readTxtURL Promo;
    public static allAds Ads;
    public static AiCarStop AiStop;
    public static Collider Road;

    /// <summary>
    /// AddScene appends, so build indexes follow this order: MainMenu 0, InApp 1, LevelSelect 2,
    /// GamePlay 3. This has to run before any scene is loaded by name, because an unregistered name
    /// finds index -1 and then no scene loads.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("InApp", InApp);
        // LevelSelect has no objects of its own: its builder only empties Panels, so nothing is
        // listed as shown there.
        Engine.AddScene("LevelSelect", Panels.Clear);
        Engine.AddScene("GamePlay", GamePlay);
        MadLevel.activeConfiguration = Configuration();
    }

    /// <summary>
    /// Every level keeps groupId 0 and so belongs to the one Default group. LevelSelect is of type
    /// Other with order 0, and Level n has order n, so the next Level-type entry after Level 1 is
    /// Level 2, and Level 20 has none.
    /// </summary>
    static MadLevelConfiguration Configuration()
    {
        var config = new MadLevelConfiguration();
        config.groups.Add(new MadLevelConfiguration.Group { id = 0, name = "Default" });
        config.levels.Add(new MadLevelConfiguration.Level { name = "LevelSelect", type = MadLevel.Type.Other, order = 0, sceneName = "LevelSelect" });
        for (int n = 1; n <= LevelCount; n++)
            config.levels.Add(new MadLevelConfiguration.Level
            {
                name = "Level " + n, type = MadLevel.Type.Level, order = n, sceneName = "GamePlay", arguments = (n - 1).ToString()
            });
        return config;
    }

    /// <summary>
    /// Every new object first becomes a root; setting a parent moves it from the roots into the
    /// parent's children. Activity is set last, and an inactive object hides its whole subtree from
    /// the engine's loop.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes an active object named name, under parent when one is given, and returns the new T on
    /// it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Records the panel in Panels, whose active members PlayThrough's Show lists after each step.
    /// </summary>
    static GameObject Panel(string name, GameObject canvas, bool active = true)
    {
        var panel = Make(name, canvas, active);
        Panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Scripts added here do not run yet. Their Awake and Start come in the engine's next frame,
    /// after every field below has been set.
    /// </summary>
    static void MainMenu()
    {
        Panels.Clear();
        var canvas = Make("Canvas");
        var menu = Add<MainMenu>("MainMenu");
        menu.MainPanel = Panel("MainPanel", canvas);
        menu.Settings = Panel("Settings", canvas);
        menu.Rate = Panel("Rate", canvas);
        menu.Exit = Panel("Exit", canvas);
        menu.volumeBtn = Add<Button>("VolumeButton", canvas);
        // The volume button's object also gets an Image beside its Button.
        menu.volumeBtn.gameObject.AddComponent<Image>();
        menu.Score = Add<Text>("Score", canvas);
        Ads = Add<allAds>("Ads");
        Promo = Add<readTxtURL>("CrossPromotion");
        Promo.btnObject = Add<Image>("PromoButton", canvas).gameObject;
        Promo.btnObject1 = Add<Image>("PromoButton1", canvas).gameObject;
        Promo.iconTex = Make("PromoIcon", canvas);
    }

    static void InApp()
    {
        Panels.Clear();
        // The car models sit under an inactive parent, so none of them is active in the hierarchy
        // while they stay under it.
        var models = Make("Models", active: false);
        var canvas = Make("Canvas");
        Shop = Add<RCC_Demo>("RCC_Demo");
        Shop.selectableVehicles = CarNames.Select(name => Make(name, models)).ToArray();
        Shop.Parent = Make("Parent");
        Shop.Parent.transform.position = new Vector3(0, 0.5f, 0);
        Shop.priceText = Add<Text>("Price", canvas);
        Shop.PSText = Add<Text>("PlayerScore", canvas);
        Shop.Playbtn = Panel("Play", canvas);
        Shop.Buybtn = Panel("Buy", canvas);
        // The buy window and the not-enough-coins notice start hidden, while Play and Buy start
        // shown.
        Shop.BuyWindow = Panel("BuyWindow", canvas, false);
        Shop.NotEnoughCoins = Panel("NotEnoughCoins", canvas, false);
    }

    /// <summary>
    /// A checkpoint carries the CheckPoint tag, its script T, a renderer and a Collider.
    /// Player.EnterTrigger passes that Collider in the OnTriggerEnter message.
    /// </summary>
    static void Checkpoint<T>(string name, GameObject parent) where T : Component, new()
    {
        var checkpoint = Make(name, parent, tag: "CheckPoint");
        checkpoint.AddComponent<T>();
        checkpoint.AddComponent<MeshRenderer>();
        checkpoint.AddComponent<Collider>();
    }

    /// <summary>
    /// Every level's objects are built at once, and each level starts inactive.
    /// </summary>
    static void GamePlay()
    {
        Panels.Clear();
        Traffic.Clear();
        var canvas = Make("Canvas");
        // The road is a bare collider. Each car's wheels start on it, and Player.DriveThrough puts
        // them back on it.
        Road = Add<Collider>("Road");
        var manager = Add<LevelManger>("LevelManager");
        manager.settings = Panel("Settings", canvas);
        manager.cam = Add<RCCCarCamera>("Camera");
        manager.City = Enumerable.Range(0, 4).Select(i => Make("City" + i)).ToArray();
        manager.carsPosition = Enumerable.Range(0, LevelCount).Select(i => Make("CarPosition" + i)).ToArray();
        manager.Levels = new GameObject[LevelCount];
        var forwardBays = new GameObject[LevelCount];
        var reverseBays = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Start positions are 100 units apart on x; for example, index 2 is at (200, 0, 0).
            manager.carsPosition[i].transform.position = new Vector3(100 * i, 0, 0);
            var level = manager.Levels[i] = Make("Level" + (i + 1), active: false);
            for (int k = 1; k <= 3; k++) Checkpoint<Active>("CheckPoint" + k, level);
            // The forward bay is tagged Parking and the reverse bay nextParking. Each bay has its
            // own Collider, so Player.Stand can put wheels on it.
            forwardBays[i] = Make("Parking1", level, tag: "Parking");
            forwardBays[i].AddComponent<Collider>();
            reverseBays[i] = Make("Parking2", level, tag: "nextParking");
            reverseBays[i].AddComponent<Collider>();
            // The reverse checkpoints are children of the reverse bay, which is how
            // Player.ReverseCheckpoints finds them with GetComponentsInChildren<checkActive>.
            // While their level is inactive, that search returns none.
            for (int k = 1; k <= 3; k++) Checkpoint<checkActive>("ReverseCheckPoint" + k, reverseBays[i]);
        }

        // These UI pieces are shared: every car's GameController gets the same bar, damage image,
        // guide, clock and particles. The bar starts empty and the guide text starts disabled.
        var bar = Add<Image>("ParkBar", canvas);
        bar.fillAmount = 0;
        var damage = Add<Image>("Damage", canvas);
        var guide = Add<Text>("ParkGuide", canvas);
        guide.enabled = false;
        var time = Add<Text>("Time", canvas);
        var particles = Make("Particles", active: false);
        // Each car is an inactive, Player-tagged root with four child wheel objects, indexed 0 to
        // 3 as Player.Stand expects. All cars share the same two bay arrays.
        manager.players = CarNames.Select(name =>
        {
            var car = Make(name, active: false, tag: "Player");
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collider>();
            car.AddComponent<RCCCarControllerV2>();
            var controller = car.AddComponent<GameController>();
            controller.wheels = Enumerable.Range(0, 4).Select(w => Add<WheelCollider>("Wheel" + w, car)).ToArray();
            foreach (var wheel in controller.wheels) wheel.ground = Road;
            controller.bar = bar;
            controller.damage = damage;
            controller.partical = particles;
            controller.parkguide = guide;
            controller.time = time;
            controller.Parking1 = forwardBays;
            controller.Parking2 = reverseBays;
            return car;
        }).ToArray();

        var popups = Add<Popwindows>("Popwindows");
        popups.success = Panel("Success", canvas);
        popups.fail = Panel("Fail", canvas);
        popups.pause = Panel("Pause", canvas);
        popups.panelErr = Panel("StraightParkError", canvas);
        popups.panelErrLessCheck = Panel("LessCheckpoints", canvas);
        popups.panelFirstSuccess = Panel("FirstSuccess", canvas);
        popups.Health = Add<Image>("Health", canvas);
        popups.Cash = Add<Text>("Cash", canvas);
        // The score texts are children of their panels, so each one is shown only with its panel.
        popups.failScore = Add<Text>("FailScore", popups.fail);
        popups.PauseScore = Add<Text>("PauseScore", popups.pause);
        popups.TotalScore = Add<Text>("TotalScore", popups.success);
        popups.pausebtn = Add<Button>("PauseButton", canvas);
        popups.players = manager.players;
        popups.RccCanvas = Make("RccCanvas");
        popups.gearShift = Add<Toggle>("GearShift", popups.RccCanvas);
        popups.fadeIn = Make("FadeIn", canvas, false);
        // Both clips are one second long.
        popups.clip = new AnimationClip { name = "PauseIn", length = 1 };
        popups.clip1 = new AnimationClip { name = "PanelIn", length = 1 };
        popups.Image = Make("Progress", canvas);
        popups.bar = popups.Image.AddComponent<Image>();

        // Two Enemy-tagged traffic cars; the AiCarStop below holds the first one's Rigidbody.
        for (int i = 0; i < 2; i++)
        {
            var enemy = Make("Traffic" + i, tag: "Enemy");
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Collider>();
            enemy.AddComponent<RCCCarControllerV2>();
            Traffic.Add(enemy);
        }
        AiStop = Add<AiCarStop>("AiCarStop");
        AiStop.gameObject.AddComponent<Collider>();
        AiStop.rb = Traffic[0].GetComponent<Rigidbody>();
        // This scene's allAds object is not stored in Ads.
        Add<allAds>("Ads");
    }
}
