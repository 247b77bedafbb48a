// The host's part: the game's scene and prefabs built in plain code, as the Unity scene holds them
// (objects, components, Inspector field values, button wiring), and Show(), what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Set by Make during Build and left null before the first Build; Program and Show reach the
    /// scene's main components through these.
    /// </summary>
    public static Data D;
    public static UICtl UI;
    public static GameCtl Game;
    public static AudioManager Audio;
    public static ShowCar Garage;
    public static Camera Cam;
    /// <summary>Every object the scene built, by name (prefab parts included; the last of a name wins).</summary>
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// An unknown name gives null rather than throwing; On and Show depend on that.
    /// </summary>
    public static GameObject Get(string name) { Objects.TryGetValue(name, out GameObject g); return g; }

    /// <summary>A fresh world holding the game's scene; lifecycle messages run once it is all built.</summary>
    public static void Build(bool android)
    {
        PlayerLoop.Reset();
        // The game's static run state as a fresh process has it.
        Data.AllowCtlCar = false; Data.StartGame = false; Data.CarSpeed = 10; Data.RoadNo = 1; Data.RoadNumber = 0;
        Data.CarMaxSpeed = 0; Data.CarHP = 0; Data.Accelerated = 0; Data.Decelerated = 0;
        Data.LimitedMaxSpeed = 35; Data.NormalSpeed = 15; Nativebridge.PlayTimeSinceAd = 0;
        // Cleared before Make runs, so Get only finds objects from the newest build.
        Objects.Clear();
        PlayerLoop.Load(() => Make(android));
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// A sprite or clip here carries only its name, which is what Show prints for images and music.
    /// </summary>
    static Sprite Spr(string n) => new Sprite { name = n };
    static AudioClip Clip(string n) => new AudioClip { name = n };

    /// <summary>
    /// Each call stores the object in Objects under its name and replaces any earlier entry. Parts
    /// that repeat across builds therefore resolve to the last one built: "Surface" and "trigger"
    /// end at the second L5 pool segment, "WallL" and "WallR" at the tunnel, and "Sphere" at Car7.
    /// SetParent keeps local coordinates, so x, y and z are offsets from the parent. An inactive
    /// object is positioned first and switched off afterwards.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true, bool ui = false)
    {
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = V(x, y, z);
        if (!active) g.SetActive(false);
        Objects[name] = g;
        return g;
    }
    /// <summary>
    /// A UI element; the ui flag gives it a RectTransform, and its z is always 0.
    /// </summary>
    static GameObject U(string name, GameObject parent, float x = 0, float y = 0, bool active = true) => Obj(name, parent, x, y, 0, active, true);
    /// <summary>
    /// The sprite takes the object's own name, so Show can report which element an image shows.
    /// </summary>
    static Image Img(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        Image i = U(name, parent, x, y, active).AddComponent<Image>();
        i.sprite = Spr(name);
        return i;
    }
    static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, bool active = true) => Img(name, parent, x, y, active).gameObject;
    /// <summary>
    /// Texts start as "0" unless told otherwise, matching the zeroed counters.
    /// </summary>
    static Text Txt(string name, GameObject parent, string text = "0", float x = 0, float y = 0)
    {
        Text t = U(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }
    /// <summary>
    /// Listeners are added in argument order. PauseButton, for example, calls Game.PauseGame before
    /// it shows the pause panel.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, float x, float y, params UnityAction[] taps)
    {
        GameObject g = Go(name, parent, x, y);
        Button b = g.AddComponent<Button>();
        foreach (UnityAction a in taps) b.onClick.AddListener(a);
        return g;
    }
    static void Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.center = center; b.size = size; b.isTrigger = trigger;
    }

    /// <summary>A road segment, 100 long from its origin on: trigger across it halfway, walls beyond the item lanes.</summary>
    static GameObject Road(string name, GameObject parent, bool active = true)
    {
        GameObject r = Obj(name, parent, active: active);
        GameObject s = Obj("Surface", r, 0, 0, 50);
        s.AddComponent<MeshRenderer>();
        s.AddComponent<TextureAnimation>().offsetSpeed_Y = 0.2f;
        GameObject t = Obj("trigger", r, 0, 0, 50);
        t.AddComponent<OnTriggerCreateRoad>();
        Box(t, V(0, 1, 0), V(14, 2, 1), true);
        Walls(r);
        return r;
    }
    /// <summary>
    /// Each wall is 1 wide at x ±7.5, so its inner face is at ±7 and meets the ends of the road
    /// trigger. Each is 100 deep and centred on z 50, covering z 0..100 like the segment.
    /// </summary>
    static void Walls(GameObject r)
    {
        foreach (float x in new[] { -7.5f, 7.5f })
        {
            GameObject w = Obj(x < 0 ? "WallL" : "WallR", r, x, 0, 50);
            w.AddComponent<WallCtl>();
            Box(w, V(0, 1, 0), V(1, 2, 100), false);
        }
    }

    /// <summary>
    /// The body box is 2 wide, 1 high and 4 long, resting on y 0, and it is solid. The magnet
    /// Sphere is a 14 by 14 trigger centred on the car and carries XiTie.
    /// </summary>
    static GameObject Car(string name, GameObject parent)
    {
        GameObject c = Obj(name, parent);
        c.tag = "Player";
        c.AddComponent<Rigidbody>();
        Box(c, V(0, 0.5f, 0), V(2, 1, 4), false);
        CarController cc = c.AddComponent<CarController>();
        GameObject sphere = Obj("Sphere", c);
        sphere.AddComponent<XiTie>();
        Box(sphere, V(0, 1, 0), V(14, 2, 14), true);
        // Protect and the two Danqi points are children at the car's back (z -2), so they move
        // with it.
        cc.Protect = Obj("Protect", c);
        cc.Danqi_1 = Obj("Danqi_1", c, -0.5f, 0.5f, -2);
        cc.Danqi_2 = Obj("Danqi_2", c, 0.5f, 0.5f, -2);
        // Whole road width, from 1 behind the car's back (z -2) to 25 ahead.
        GameObject call = Obj("CallEnemy", c);
        call.AddComponent<CallEnemy>();
        Box(call, V(0, 0.5f, 11), V(24, 1, 28), true);
        // Its back edge 2 ahead of CallEnemy's, so a passed car leaves it first.
        GameObject over = Obj("Chaoche", c);
        over.AddComponent<Chaoche>();
        Box(over, V(0, 0.5f, 12), V(24, 1, 26), true);
        return c;
    }

    /// <summary>
    /// The box is centred at half the height, so its bottom rests at y 0. For example, size (1,1,3)
    /// gives centre (0,0.5,0).
    /// </summary>
    static GameObject Prefab(string name, GameObject parent, string tag, Vector3 size, bool trigger)
    {
        GameObject g = Obj(name, parent);
        g.tag = tag;
        Box(g, V(0, size.y / 2, 0), size, trigger);
        return g;
    }

    /// <summary>A UIEffect element sliding between m1 (shown) and m2 (hidden, offset by ox, oy).</summary>
    static GameObject Slide(string name, GameObject parent, float x, float y, float ox, float oy, bool turn, params UnityAction[] taps)
    {
        GameObject g = turn ? Btn(name, parent, x, y, taps) : Go(name, parent, x, y);
        UIEffect e = g.AddComponent<UIEffect>();
        e.m1 = U(name + "_m1", parent, x, y);
        e.m2 = U(name + "_m2", parent, x + ox, y + oy);
        e.TurnRright = turn;
        return g;
    }

    /// <summary>
    /// Order matters here. Game, ad and UI must exist before any Btn names their methods, because a
    /// delegate to a method of a null instance cannot be made. D must exist before its bottles and
    /// lists are used.
    /// </summary>
    static void Make(bool android)
    {
        // All canvas sizing below derives from these two values.
        float sw = Screen.width, sh = Screen.height;
        // The prefabs container starts inactive, so every prefab built under it stays out of play.
        GameObject pre = Obj("Prefabs", null, active: false);

        // Main camera, 20 above the road, looking down; music plays from its AudioSource.
        GameObject cam = Obj("Main Camera", null, 0, 20, 1);
        cam.tag = "MainCamera";
        // A 90° turn about x points the camera's forward down the y axis. With orthographicSize
        // 14, the view spans 28 units vertically.
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        Cam = cam.AddComponent<Camera>();
        Cam.orthographic = true; Cam.orthographicSize = 14;
        AudioSource music = cam.AddComponent<AudioSource>();
        cam.AddComponent<FollowCamera>();

        D = Obj("Data", null).AddComponent<Data>();
        // Plat is set only for the android option; otherwise it keeps whatever Data holds by
        // default.
        if (android) D.Plat = Data.PlatFrom.ANDROID;
        GameObject manager = Obj("Manager", null);
        D.Manager = manager;
        D.RoadBottle = Obj("RoadBottle", null);
        D.ToolBottle = Obj("ToolBottle", null);
        D.ToolsBottle = Obj("ToolsBottle", null);

        GameObject am = Obj("AudioManager", null);
        am.AddComponent<AudioSource>();
        Audio = am.AddComponent<AudioManager>();
        // The names go in this fixed order, so an index into Clips picks a clip by its position
        // here.
        Audio.Clips = new[] { "Click", "GreenLight", "Protect", "Gold", "Buy", "MoneyWarm", "CountDown", "Overtake" }.Select(Clip).ToArray();
        Audio.NormalBg = Clip("NormalBg");
        Audio.FailBg = Clip("FailBg");
        Audio.MusicOn = Spr("MusicOn"); Audio.MusicOff = Spr("MusicOff");
        Audio.SoundOn = Spr("SoundOn"); Audio.SoundOff = Spr("SoundOff");
        // Music starts while the scene is still being built, before any lifecycle message.
        music.loop = true; music.clip = Audio.NormalBg; music.Play();

        GameObject ca = Obj("CarAudio", null);
        ca.AddComponent<AudioSource>();
        CarAudio carAudio = ca.AddComponent<CarAudio>();
        // A2 is a second AudioSource on a child object, besides the one on CarAudio's own object.
        carAudio.A2 = Obj("A2", ca).AddComponent<AudioSource>();
        carAudio.ClipS = new[] { "EngineNormal", "EngineFast", "CarDie", "CarCrash" }.Select(Clip).ToArray();

        Game = Obj("GameCtl", manager).AddComponent<GameCtl>();
        RoadController rc = Obj("RoadController", manager).AddComponent<RoadController>();
        EnemyCtl ec = Obj("EnemyCtl", manager).AddComponent<EnemyCtl>();
        Qiandao qd = Obj("Qiandao", manager).AddComponent<Qiandao>();
        AdManager ad = Obj("AdManager", manager).AddComponent<AdManager>();

        // Roads: prefabs L1..L5, two spare segments of each type in the pool, the tunnel.
        rc.L1 = Road("L1", pre); rc.L2 = Road("L2", pre); rc.L3 = Road("L3", pre); rc.L4 = Road("L4", pre); rc.L5 = Road("L5", pre);
        // Pool copies reuse the prefab names, so after this Get("L1") returns the second L1 pool
        // copy rather than the prefab.
        List<GameObject> Pool(string n) => new List<GameObject> { Road(n, D.RoadBottle, false), Road(n, D.RoadBottle, false) };
        rc.RoadList_1 = Pool("L1"); rc.RoadList_2 = Pool("L2"); rc.RoadList_3 = Pool("L3"); rc.RoadList_4 = Pool("L4"); rc.RoadList_5 = Pool("L5");
        // The tunnel is inactive and not under Prefabs. Its trigger spans the whole 100-long
        // segment (z 0..100), and it gets its own walls.
        GameObject tunnel = Obj("Tunel", null, active: false);
        tunnel.AddComponent<TunnelCtl>();
        Box(tunnel, V(0, 1, 50), V(14, 2, 100), true);
        Walls(tunnel);
        rc.Tunel = tunnel;

        // Cars and traffic.
        Game.Cars = new List<GameObject>();
        // Car1..Car7 are all tagged Player and sit under the inactive prefabs container.
        for (int i = 1; i <= 7; i++) Game.Cars.Add(Car("Car" + i, pre));
        Game.CarBottle = Obj("CarBottle", null);
        Obj("Land", Game.CarBottle, 0, -1, 0);
        ec.EnemyBottle = Obj("EnemyBottle", null);
        ec.EnemyCarList = new List<GameObject>();
        for (int i = 1; i <= 7; i++)
        {
            // Enemies are parked at x 10, 20 … 70 and z -1000, inactive, and tagged AI, with
            // lights 2 ahead of their centre.
            GameObject e = Obj("Enemy" + i, ec.EnemyBottle, i * 10, 0, -1000, active: false);
            e.tag = "AI";
            e.AddComponent<Rigidbody>();
            Box(e, V(0, 0.5f, 0), V(2, 1, 4), false);
            EnemyCar car = e.AddComponent<EnemyCar>();
            car.Light_L = Obj("Light_L", e, -1, 0.5f, 2);
            car.Light_R = Obj("Light_R", e, 1, 0.5f, 2);
            ec.EnemyCarList.Add(e);
        }

        // Coins and items.
        for (int i = 1; i <= 3; i++) D.GoldList.Add(Prefab("Gold_" + i, pre, "Gold", V(1, 1, i), true));
        foreach (GameObject g in D.GoldList) g.AddComponent<GoldCtl>();
        GameObject down = Prefab("SpeedDown", pre, "Tool", V(3, 1, 10), true);
        down.AddComponent<SpeedDown>();
        GameObject up = Prefab("SpeedUp", pre, "Tool", V(3, 1, 10), true);
        up.AddComponent<SpeedUp>();
        // The two obstacles are solid boxes, not triggers, and carry WallCtl like the road walls.
        GameObject zr = Prefab("Zhangai_R", pre, "Tool", V(2, 1, 2), false);
        GameObject zl = Prefab("Zhangai_L", pre, "Tool", V(2, 1, 2), false);
        foreach (GameObject z in new[] { zr, zl }) { z.AddComponent<WallCtl>(); z.AddComponent<Zhangai>(); }
        GameObject magnet = Prefab("Ctieshi", pre, "Tool", V(1.5f, 1, 1.5f), true);
        magnet.AddComponent<Ctieshi>();
        // The order is slow-down, speed-up, right obstacle, left obstacle, magnet, so an index
        // into Tools picks by that position.
        D.Tools = new List<GameObject> { down, up, zr, zl, magnet };

        // Garage stand, far from the road, seen by its own orthographic camera; swipes start on "Cube".
        GameObject show = Obj("CarShow", null, 1000, 0, 0);
        D.CarShow = show;
        Garage = show.AddComponent<ShowCar>();
        Garage.CarF = Obj("CarF", show);
        Obj("Stand", Garage.CarF);
        GameObject cube = Obj("Cube", show);
        // The swipe surface is a solid 6 by 4 box at the stand's centre. UICamera sits 10 in front
        // of it.
        Box(cube, Vector3.zero, V(6, 4, 1), false);
        Camera uiCam = Obj("UICamera", show, 0, 0, -10).AddComponent<Camera>();
        uiCam.orthographic = true; uiCam.orthographicSize = 5;
        SlashShowCar slash = show.AddComponent<SlashShowCar>();
        slash.UICamera = uiCam;
        // The mask has only the cube's layer bit set; layer 0 gives mask 1.
        slash.Target = 1 << cube.layer;

        // UI.
        GameObject c = U("Canvas", null, sw / 2, sh / 2);
        Canvas canvas = c.AddComponent<Canvas>();
        c.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 800 * sh / sw);
        UI = Obj("UICtl", null).AddComponent<UICtl>();
        UI.GameCanvas = canvas;
        // These run from green through yellow-green, yellow and orange to red.
        UI.Color_1 = new Color(0, 1, 0); UI.Color_2 = new Color(0.6f, 0.9f, 0.2f); UI.Color_3 = new Color(1, 1, 0);
        UI.Color_4 = new Color(1, 0.5f, 0); UI.Color_5 = Color.red;
        UI.Have = Spr("Have"); UI.NotHave = Spr("NotHave");
        // The pause button's lambda captures this variable and reads it only when tapped; the
        // panel is assigned further down, before any tap can happen.
        GameObject pause = null;

        // In-run HUD (FixedUI moves its top parts down on tall screens).
        GameObject hud = U("GameUI", c);
        FixedUI fx = hud.AddComponent<FixedUI>();
        fx.TopImage = Img("TopImage", hud, 0, 620);
        fx.GoldImage = Img("GoldImage", hud, -165, 620);
        fx.SpeedImage = Img("SpeedImage", hud, -200, 540);
        fx.BloodImage = Img("BloodImage", hud, 200, 540);
        UI.Game_Score = Txt("Game_Score", fx.TopImage.gameObject);
        UI.Game_GoldNumber = Txt("Game_GoldNumber", fx.GoldImage.gameObject);
        UI.Game_Speed = Txt("Game_Speed", fx.SpeedImage.gameObject, "60");
        UI.SpeedSlider = Img("SpeedSlider", fx.SpeedImage.gameObject);
        UI.SpeedSlider.fillAmount = 0;
        UI.SpeedColors = new List<GameObject>();
        // Five inactive bands sit at x -80, -40, 0, 40 and 80. Show reports the band as the first
        // active index plus 1, or 0 when none is active.
        for (int i = 1; i <= 5; i++) UI.SpeedColors.Add(Go("SpeedColor_" + i, fx.SpeedImage.gameObject, 40 * i - 120, -30, false));
        UI.Bloods = new List<Image>();
        // Three hearts sit at x -40, 0 and 40 with their images disabled; Show counts the enabled
        // ones.
        for (int i = 1; i <= 3; i++) { Image b = Img("Blood_" + i, fx.BloodImage.gameObject, 40 * i - 80, 0); b.enabled = false; UI.Bloods.Add(b); }
        UI.CountDowns = new List<Image>();
        for (int i = 1; i <= 3; i++) { Image cd = Img("CountDown_" + i, hud); cd.enabled = false; UI.CountDowns.Add(cd); }
        UI.CountNumber = Txt("CountNumber", hud, "3");
        UI.CountNumber.enabled = false;
        UI.PauseButton = Btn("PauseButton", hud, 330, 620, Game.PauseGame, () => pause.SetActive(true));
        UI.PauseButton.SetActive(false);
        GameObject green = Btn("GreenLightButton", hud, -300, -600, Game.GreenLight);
        UI.Tool_1 = Txt("Tool_1", green);
        GameObject shield = Btn("ShieldButton", hud, 300, -600, Game.ProtectCar);
        // The shield count text lives inside ShieldFill, and Show reads ShieldFill's fill amount
        // as the shield bar.
        UI.Tool_2 = Txt("Tool_2", Go("ShieldFill", shield));
        green.SetActive(false); shield.SetActive(false);
        UI.WarmingUI = Go("WarmingUI", hud);
        UI.Citie = Img("Citie", hud, 0, 450);
        Img("CitieSlider", UI.Citie.gameObject);
        UI.SpeedUpUI = U("SpeedUpUI", hud, 0, 300, false);
        UI.SpeedUpUI.AddComponent<ShowSpeedUI>();
        GameObject step = UI.SpeedUpUI;
        // Each step is a child of the previous one and sits 60 to its right, so step 4 lands 240
        // right of SpeedUpUI and all four hide together with it.
        for (int i = 1; i <= 4; i++) step = Go("SpeedUpStep_" + i, step, 60, 0);
        UI.AddScore = Go("AddScore", hud, 0, 0, false);
        Txt("AddScoreText", UI.AddScore, "+100");

        // Main menu.
        UI.GoldNumberText = Txt("GoldNumberText", Go("MenuGold", c, 250, 650));
        GameObject main = Go("Main_Panel", c);
        UI.Main_Panel = main;
        // Play first calls ad.StartGaneReport, then opens the shop. Its hidden spot is 800 to the
        // right; the options button hides 800 left, the title 600 up and the car 800 left.
        UI.Main_PlayerButton = Slide("Main_PlayerButton", main, 0, -250, 800, 0, true, ad.StartGaneReport, UI.ShowShopPanel);
        UI.Main_OptionButton = Slide("Main_OptionButton", main, 0, -450, -800, 0, true, UI.ShowOption);
        UI.Main_Tittle = Slide("Main_Tittle", main, 0, 500, 0, 600, false);
        UI.Main_Car = Slide("Main_Car", main, 0, 150, -800, 0, false);
        Go("Halo", UI.Main_Car).AddComponent<CarRotate>();
        Btn("AddCoinsVideo", main, 300, 500, ad.WatchAdToAddMoneyDirect).AddComponent<UIScaleEffect>();

        // Options, sliding in from the right.
        GameObject opt = Go("Option_Panel", c, 1000, 0, false);
        UI.Option_Panel = opt;
        Btn("CloseOption", opt, 300, 500, UI.CloseOption);
        UI.CtlNormal = Img("CtlNormal", opt, 0, 200);
        // Both control icons share one spot and get Buttons with no listeners here. Show reports
        // Pro while CtlPro is active.
        UI.CtlNormal.gameObject.AddComponent<Button>();
        UI.CtlPro = Img("CtlPro", opt, 0, 200);
        UI.CtlPro.gameObject.AddComponent<Button>();
        Audio.MusicImage1 = Img("MusicImage1", opt, -150, -100);
        Audio.SoundImage1 = Img("SoundImage1", opt, 150, -100);

        // Daily sign-in.
        GameObject sign = U("SignPanel", c, 0, 0, false);
        qd.SignPanel = sign;
        GameObject signBody = Go("SignBody", sign);
        qd.NotSigned = Spr("NotSigned"); qd.HasSigned = Spr("HasSigned"); qd.NowSigned = Spr("NowSigned");
        qd.SignButtons = new List<GameObject>();
        for (int i = 1; i <= 7; i++)
        {
            // There are three columns at x -200, 0 and 200, with rows at y 300, 100 and -100. Day
            // 7: (7-1)%3 = 0 gives x -200, and (7-1)/3 = 2 gives y -100.
            GameObject b = Go("Sign" + i, signBody, 200 * ((i - 1) % 3) - 200, 300 - 200 * ((i - 1) / 3));
            b.AddComponent<Button>();
            // The reward grows by 50 a day, so day 7 gives 350.
            b.AddComponent<ClickSign>().GoldNumber = 50 * i;
            // The children are added as Day, Coin, Amount, Signed. Show reads child 3 as the
            // Signed mark, so changing this order breaks that line.
            Txt("Day", b, "DAY " + i);
            Go("Coin", b);
            Txt("Amount", b, "+" + 50 * i);
            Go("Signed", b);
            qd.SignButtons.Add(b);
        }
        Btn("CloseSign", signBody, 300, 500, () => sign.SetActive(false));

        // Garage: car tab and items tab.
        GameObject ready = Go("ReadyPanel", c, 0, 0, false);
        UI.ReadyPanel = ready;
        Switchover so = ready.AddComponent<Switchover>();
        so.CarShow = show;
        so.CarsButton = Go("CarsButton", ready, -150, 550);
        so.ItemsButton = Go("ItemsButton", ready, 150, 550);
        // The small tab buttons share the big tabs' positions.
        so.CarsButton_Little = Btn("CarsButton_Little", ready, -150, 550);
        so.ItemsButton_Little = Btn("ItemsButton_Little", ready, 150, 550);
        GameObject cars = U("CarsContent", ready);
        so.CarsContent = cars;
        so.BacktoMainButton_1 = Btn("BacktoMainButton_1", cars, -330, 620);
        Garage.Slider_Life = Img("Slider_Life", cars, 0, -250);
        Garage.Slider_Accaleration = Img("Slider_Accaleration", cars, 0, -300);
        Garage.Slider_Deceleration = Img("Slider_Deceleration", cars, 0, -350);
        GameObject buy = Btn("BuyButton", cars, 0, -500);
        // The listener belongs to the BuyCar added to the same button.
        buy.GetComponent<Button>().onClick.AddListener(buy.AddComponent<BuyCar>().ClickBuyCar);
        Garage.BuyButton = buy;
        // Play shares the Buy button's spot. Show calls the car locked while BuyButton is active.
        Garage.PlayButton = Btn("PlayButton", cars, 0, -500, Game.StartGame);
        so.VedioUI = Go("VedioUI", cars, 0, -420);
        Txt("VedioCount", so.VedioUI, "0/0");
        GameObject items = U("ItemsContent", ready);
        so.ItemsContent = items;
        so.BacktoMainButton_2 = Btn("BacktoMainButton_2", items, -330, 620);
        // The price text sits at x 100; the returned text at x -100 is the owned count, starting
        // at "0".
        Text Shop(string name, int tool, int price, float y, string label)
        {
            GameObject b = Go(name, items, 0, y);
            b.AddComponent<Button>();
            BuyShop s = b.AddComponent<BuyShop>();
            s.ToolNo = tool; s.NeedMoneyNumber = price;
            Txt(name + "Price", b, price.ToString(), 100);
            return Txt(label, b, "0", -100);
        }
        // Tool numbers 0, 1 and 2 cost 200, 150 and … respectively: 200 for repair, 100 for green
        // light and 150 for the shield.
        UI.RepairText_Shop = Shop("BuyRepair", 0, 200, 200, "RepairText_Shop");
        UI.Tool_1_Shop = Shop("BuyGreenLight", 1, 100, 0, "Tool_1_Shop");
        UI.Tool_2_Shop = Shop("BuyShield", 2, 150, -200, "Tool_2_Shop");

        // Not enough coins: watch a video for 300.
        GameObject money = Go("MoneyUI", c, 0, 0, false);
        UI.MoneyUI = money;
        // The ad manager's WARM is this same not-enough-coins panel.
        ad.WARM = money;
        Btn("MoneyVideo", money, 0, -100, ad.WatchAdToAddMoney_InNomoney);
        Btn("CloseMoney", money, 300, 300, () => money.SetActive(false));

        // Pause.
        pause = Go("PausePanel", c, 0, 0, false);
        Btn("ContinueButton", pause, 0, 200, Game.Continue, () => pause.SetActive(false));
        Btn("RestartButton", pause, 0, 0, Game.RestartGame, () => pause.SetActive(false));
        Btn("HomeButton", pause, 0, -200, Game.BackMainMenu, () => pause.SetActive(false));
        Audio.MusicImage2 = Img("MusicImage2", pause, -150, -400);
        Audio.SoundImage2 = Img("SoundImage2", pause, 150, -400);

        // Game over (child 0 is the body that grows in).
        GameObject over = U("GameOverPanel", c, 0, 0, false);
        UI.GameOverPanel = over;
        // This body is the panel's child 0.
        GameObject ob = Go("GameOverBody", over);
        UI.EndScore_Gamevoer = Txt("EndScore_Gamevoer", ob, "0", 0, 300);
        UI.BestScore_Gamevoer = Txt("BestScore_Gamevoer", ob, "0", 0, 200);
        UI.GoldText_Gamevoer = Txt("GoldText_Gamevoer", ob, "0", 0, 100);
        UI.Repair_Gameover = Txt("Repair_Gameover", ob, "0", 200, 0);
        GameObject repair = Go("RepairButton", ob, 0, 0);
        repair.AddComponent<Button>();
        repair.AddComponent<RepairCarClick>();
        // This count text is the repair button's child 0; Show prints it while that child is
        // active.
        Txt("RepairCount", repair);
        UI.RepairButton = repair;
        UI.RepairCar_UI = Img("RepairCar_UI", ob, -300, -300);
        UI.RepariMark = Img("RepariMark", ob, 0, 0);
        Btn("GameOverRestart", ob, -200, -400, Game.RestartGame, () => over.SetActive(false));
        Btn("GameOverHome", ob, 0, -400, Game.BackMainMenu, () => over.SetActive(false));
        Btn("GameOverShop", ob, 200, -400, Game.BackShop, () => over.SetActive(false));

        // First-run guide steps (faded in by UICtl), tip.
        UI.GuidePanel = U("GuidePanel", c);
        // The guide steps start inactive and fully transparent, and On ignores a step whose alpha
        // is below 0.01.
        for (int i = 1; i <= 4; i++) Img("Guide_" + i, UI.GuidePanel, 0, 0, false).color = new Color(1, 1, 1, 0);
        UI.Tip = Go("Tip", c, 0, 200, false);
        UI.Tip.AddComponent<HideUI>();
        // The tip text starts empty, and Show prints whatever it holds.
        Txt("TipText", UI.Tip, "");
    }

    // ---------------------------------------------------------------- what the screen shows
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    static string F(Vector3 v) => "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")";
    /// <summary>
    /// An unknown name gives false. activeInHierarchy also makes anything inside an inactive panel
    /// count as off.
    /// </summary>
    static bool On(string n)
    {
        GameObject g = Get(n);
        // A guide step counts while it is not faded out.
        return g != null && g.activeInHierarchy && !(n.StartsWith("Guide_") && g.GetComponent<Image>().color.a < 0.01f);
    }
    /// <summary>
    /// Compares world positions: within 1 unit of m1 is "in", within 1 unit of m2 is "out",
    /// anything else is "moving".
    /// </summary>
    static string Slid(GameObject g)
    {
        UIEffect e = g.GetComponent<UIEffect>();
        Vector3 p = g.transform.position;
        return (p - e.m1.transform.position).magnitude < 1 ? "in" : (p - e.m2.transform.position).magnitude < 1 ? "out" : "moving";
    }
    /// <summary>
    /// Show lists the active ones in exactly this order.
    /// </summary>
    static readonly string[] Panels = { "Main_Panel", "Option_Panel", "SignPanel", "ReadyPanel", "CarsContent", "ItemsContent", "MoneyUI",
        "GameOverPanel", "PausePanel", "Guide_1", "Guide_2", "Guide_3", "Guide_4", "Tip", "SpeedUpUI", "AddScore", "WarmingUI", "Citie",
        "PauseButton", "GreenLightButton", "ShieldButton", "CarShow" };
    static readonly string[] Prefs = { "G", "H", "T1", "T2", "R", "CarNo", "LockCar", "LC", "LCC", "SignTime", "LastS", "First", "Mic", "Sound", "zhuanwan" };
    /// <summary>
    /// These keys are read as strings; every other key in Prefs is read as an int, and an unset key
    /// prints the library's default.
    /// </summary>
    static readonly string[] StringPrefs = { "LockCar", "LC", "LCC", "LastS" };

    /// <summary>What the screen shows: active panels, HUD and panel texts, hearts, prefs, the car.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // One line lists every active panel name, each preceded by a space.
        sb.Append("panels:").AppendLine(string.Concat(Panels.Where(On).Select(n => " " + n)));
        if (On("Main_Panel"))
            sb.AppendLine("menu: coins=" + UI.GoldNumberText.text + " buttons=" + Slid(UI.Main_PlayerButton) + "/" + Slid(UI.Main_OptionButton));
        if (On("Option_Panel"))
            sb.AppendLine("option: control=" + (UI.CtlPro.gameObject.activeSelf ? "Pro" : "Normal") + " music=" + Audio.MusicImage1.sprite?.name +
                " sound=" + Audio.SoundImage1.sprite?.name);
        if (On("SignPanel"))
            sb.Append("sign:").AppendLine(string.Concat(Enumerable.Range(1, 7).Select(i => Get("Sign" + i)).Select(b => " " + b.name + "=" +
                b.GetComponent<Image>().sprite?.name + (b.GetComponent<Button>().enabled ? "" : ",off") + (b.transform.GetChild(3).gameObject.activeSelf ? ",signed" : ""))));
        if (On("CarsContent"))
            sb.AppendLine("garage: coins=" + UI.GoldNumberText.text + " car=" + Data.CarNo + (Garage.BuyButton.activeSelf ? " locked" : " unlocked") +
                (On("VedioUI") ? " videos=" + Get("VedioCount").GetComponent<Text>().text : "") + " bars=" + F(Garage.Slider_Life.fillAmount) + "/" +
                F(Garage.Slider_Accaleration.fillAmount) + "/" + F(Garage.Slider_Deceleration.fillAmount) + " angle=" + F(Garage.CarF.transform.rotation.eulerAngles.y));
        if (On("ItemsContent"))
            sb.AppendLine("items: coins=" + UI.GoldNumberText.text + " repair=" + UI.RepairText_Shop.text + " green=" + UI.Tool_1_Shop.text + " shield=" + UI.Tool_2_Shop.text);
        // No line about the car or HUD is printed when no object tagged Player is found.
        GameObject car = GameObject.FindWithTag("Player");
        if (car != null)
        {
            int band = UI.SpeedColors.FindIndex(g => g.activeSelf) + 1;
            Text count = UI.CountNumber;
            sb.AppendLine("hud: coins=" + UI.Game_GoldNumber.text + " score=" + UI.Game_Score.text + " speed=" + UI.Game_Speed.text +
                " bar=" + F(UI.SpeedSlider.fillAmount) + " band=" + band + " hearts=" + UI.Bloods.Count(b => b.enabled) +
                (On("GreenLightButton") ? " green=" + UI.Tool_1.text : "") + (On("ShieldButton") ? " shield=" + UI.Tool_2.text + " shieldbar=" +
                F(Get("ShieldFill").GetComponent<Image>().fillAmount) : "") + (count.enabled && count.gameObject.activeInHierarchy ? " countdown=" + count.text : "") +
                (On("Citie") ? " magnet=" + F(Get("CitieSlider").GetComponent<Image>().fillAmount) : ""));
            CarController cc = car.GetComponent<CarController>();
            sb.AppendLine("car: pos=" + F(car.transform.position) + " speed=" + F(Data.CarSpeed) + " v=" + F(car.GetComponent<Rigidbody>().velocity) +
                " alive=" + cc.Allive + " control=" + Data.AllowCtlCar + " protect=" + cc.Protect.activeSelf + " greenlight=" + cc.GreenLight +
                " road=" + Data.RoadNumber + " limit=" + Data.LimitedMaxSpeed + "/" + Data.NormalSpeed + " timeScale=" + F(Time.timeScale));
        }
        if (On("GameOverPanel"))
        {
            GameObject r = UI.RepairButton;
            sb.AppendLine("gameover: score=" + UI.EndScore_Gamevoer.text + " best=" + UI.BestScore_Gamevoer.text + " coins=" + UI.GoldText_Gamevoer.text +
                " repair=" + UI.Repair_Gameover.text + " repairbutton=" + r.GetComponent<Image>().sprite?.name + (r.GetComponent<Button>().enabled ? "" : ",off") +
                (r.transform.GetChild(0).gameObject.activeSelf ? "," + r.transform.GetChild(0).GetComponent<Text>().text : ""));
        }
        if (On("Tip")) sb.AppendLine("tip: " + Get("TipText").GetComponent<Text>().text);
        if (On("PausePanel")) sb.AppendLine("pause: music=" + Audio.MusicImage2.sprite?.name + " sound=" + Audio.SoundImage2.sprite?.name);
        // Music is read from the camera's source and effects from the AudioManager's source; the
        // car state comes through CarAudio.Instance.
        AudioSource m = Cam.GetComponent<AudioSource>(), fx = Audio.GetComponent<AudioSource>();
        sb.AppendLine("audio: music=" + m.clip?.name + (m.isPlaying ? ",playing" : "") + (m.mute ? ",muted" : "") + " volume=" + F(m.volume) +
            " effects=" + (fx.mute ? "muted" : "on") + " car=" + (CarAudio.Instance.Audio.mute ? "muted" : "on"));
        sb.Append("prefs:");
        foreach (string k in Prefs)
            sb.Append(' ').Append(k).Append('=').Append(StringPrefs.Contains(k) ? PlayerPrefs.GetString(k) : PlayerPrefs.GetInt(k).ToString());
        // The output always ends with a line break after the prefs line.
        return sb.AppendLine().ToString();
    }
}
