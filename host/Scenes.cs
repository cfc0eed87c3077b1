/*
 * Builds, in code, the object trees for "Splash" and "Main" and assigns the fields the game's
 * scripts read. It also fills Buttons so that Host.Click can find which object a "Type.Method" tap
 * belongs to. Many children are reached by index, both by scripts through GetChild and by
 * Host.Show, so the order in which children are created here is part of the contract. Objects the
 * scripts copy at run time are handed to Engine.Prefab. BuildMain clears Buttons first, so
 * reloading "Main" leaves no keys that point at objects from the earlier load.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the scenes "Splash" and "Main" hold, with just the children, components
/// and values that the scripts look up. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>The button that a tap on each Type.Method goes to, as the scene wires a button's click.</summary>
    public static readonly Dictionary<string, GameObject> Buttons = new Dictionary<string, GameObject>();

    /// <summary>
    /// Each key maps to one object, and a later Wire with the same key replaces the earlier entry.
    /// The button is returned so that calls can nest inside other expressions.
    /// </summary>
    static GameObject Wire(GameObject button, params string[] methods)
    {
        foreach (string method in methods) Buttons[method] = button;
        return button;
    }

    /// <summary>
    /// The active flag is set after parenting. A null parent makes a root object.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, params System.Type[] types)
    {
        var o = new GameObject(name, types);
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// RectTransform is always the first component, so every UI object has one. Host.Show casts to
    /// it to print widths.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true, params System.Type[] types) =>
        Obj(name, parent, active, new[] { typeof(RectTransform) }.Concat(types).ToArray());

    static Text Label(string name, Transform parent, string text = "")
    {
        // The Text starts with the given text, or empty by default.
        var t = Ui(name, parent, true, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject At(GameObject o, float x, float y, float z)
    {
        // This sets the local position; for a root object, that is its world position.
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static BoxCollider Box(GameObject o, Vector3 center, Vector3 size, bool trigger)
    {
        var b = o.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    public static void BuildSplash()
    {
        // The splash loader starts hidden under the canvas, and Next_Scene holds it.
        var canvas = Ui("Canvas", null);
        var loader = Ui("Loader", canvas.transform, false);
        Obj("Next_Scene", null, true, typeof(Next_Scene)).GetComponent<Next_Scene>().loader = loader;
        Obj("JsonParsing", null, true, typeof(JsonParsing));
    }

    public static void BuildMain()
    {
        Buttons.Clear();
        var canvas = Ui("Canvas", null);
        var ui = canvas.transform;
        // All five controller scripts share one object and its AudioSource, which Host.Show prints
        // as the music volume.
        var controller = Obj("Game_Controller", null, true, typeof(AudioSource), typeof(Game_Controller), typeof(Game_Controller_1),
            typeof(Back_Controller), typeof(Game_Over), typeof(Start_CS));
        var gc = controller.GetComponent<Game_Controller>();
        var gc1 = controller.GetComponent<Game_Controller_1>();
        var back = controller.GetComponent<Back_Controller>();
        var over = controller.GetComponent<Game_Over>();
        var start = controller.GetComponent<Start_CS>();

        // Panels of the menus.
        gc.Start_Panel = Ui("Start_Panel", ui, true, typeof(Animator));
        // "Start" is created first, so "Menu" is child 1, the index Host.Show reads.
        Wire(Ui("Start", gc.Start_Panel.transform), "Game_Controller.Open_Start");
        var menu = Ui("Menu", gc.Start_Panel.transform);
        // Seven items are created, but only the first six get children and keys; "Exit" gets
        // neither. taps and downs line up by index, so item 3, "Settings", maps to Settings and
        // Setting_Down.
        string[] items = { "Start_Game", "Achivement", "Help", "Settings", "More_Game", "Leader_Board", "Exit" };
        string[] taps = { "Start_Game", "Achivement", "Help", "Settings", "More_Game", "Leader_Board_Show" };
        string[] downs = { "Start_Game_Down", "Achivement_Down", "Help_Down", "Setting_Down", "More_Game_Down", "Leader_Board_Down" };
        foreach (string item in items) Ui(item, menu.transform);
        for (int i = 0; i < 6; i++)
        {
            // "Down" becomes child 0 and "Glow" child 1, and both start hidden. Host.Show treats
            // an active Down as marked.
            Ui("Down", menu.transform.GetChild(i), false);
            Ui("Glow", menu.transform.GetChild(i), false);
            // The tap and the press of each item share one object.
            Wire(menu.transform.GetChild(i).gameObject, "Game_Controller." + taps[i], "Game_Controller." + downs[i]);
            gc.Button_List.Add(menu.transform.GetChild(i).gameObject);
        }
        // The pose registered for "Home_Anim" sets the menu's scale to one, which Host.Show
        // reports as open.
        gc.Start_Panel.GetComponent<Animator>().poses["Home_Anim"] = () => menu.transform.localScale = Vector3.one;

        gc.Stage_Panel = Ui("Stage_Panel", ui, false);
        var stage = gc.Stage_Panel.transform;
        var coinBox = Ui("Coins", stage);
        // This single Total_Coin text is also given to the ads script and to the store, so both
        // update the same label.
        var coins = Label("Total_Coin", Ui("Box", coinBox.transform).transform);
        Wire(Ui("Add_Coins", coinBox.transform), "Game_Controller_1.Open_Store");
        Wire(Ui("Video", coinBox.transform), "GoogleMobileAdsDemoScript.ShowRewardBasedVideo");
        // Five car cards, Car_Card_1 to Car_Card_5, start hidden, each with Name and Stats
        // children.
        for (int i = 1; i <= 5; i++)
        {
            var card = Ui("Car_Card_" + i, stage, false);
            Ui("Name", card.transform);
            Ui("Stats", card.transform);
        }
        Wire(Ui("Prev", stage), "Game_Controller_1.Prev");
        Wire(Ui("Next", stage), "Game_Controller_1.Next");
        Wire(Ui("Play", stage), "Game_Controller.Play_Game");
        Label("Siren_Total", Ui("Sirens", stage).transform);
        Wire(Ui("Add_Siren", stage), "Game_Controller_1.Add_Siren_F");
        Label("Price", stage);
        Wire(Ui("Buy", stage), "Game_Controller_1.Buy_Car");
        Wire(Ui("Back", stage), "Back_Controller.Back_From_Stage_Panel_F");

        gc.Help_Panel = Ui("Help_Panel", ui, true, typeof(Animator));
        Wire(Ui("Close", gc.Help_Panel.transform), "Game_Controller.Help_Close");
        gc.Setting_Panel = Ui("Setting_Panel", ui);
        // Each row is wired to Music_On_Off or Volume_On_Off. "On" comes before "Off", so
        // Host.Show names whichever of the two is active first.
        foreach (string row in new[] { "Music", "Volume" })
        {
            var r = Wire(Ui(row, gc.Setting_Panel.transform), "Game_Controller." + row + "_On_Off");
            Ui("On", r.transform);
            Ui("Off", r.transform);
        }
        gc.Level_Mode_panel = Ui("Level_Mode_panel", ui, true, typeof(Animator));
        Ui("Title", gc.Level_Mode_panel.transform);
        // Normal and Mist carry Button components, so Host.Click refuses a tap while they are
        // disabled. Coming_Soon has a Button but no key, so it can never be tapped.
        Wire(Ui("Normal", gc.Level_Mode_panel.transform, true, typeof(Button)), "Game_Controller.Normal_Mode_0");
        Wire(Ui("Back", gc.Level_Mode_panel.transform), "Back_Controller.Back_From_Level_Mode_Panel_F");
        Wire(Ui("Mist", gc.Level_Mode_panel.transform, true, typeof(Button)), "Game_Controller.Mist_Mode_0");
        Ui("Coming_Soon", gc.Level_Mode_panel.transform, true, typeof(Button));

        gc1.Country_Panel = Ui("Country_Panel", ui);
        // Content holds Country_Select, so a flag is tapped with a path argument, as in "click
        // Game_Controller_1.Country_Select Country_Panel/Scroll/Viewport/Content/3".
        var flags = Wire(Ui("Content", Ui("Viewport", Ui("Scroll", gc1.Country_Panel.transform).transform).transform), "Game_Controller_1.Country_Select");
        Wire(Ui("Close", gc1.Country_Panel.transform), "Game_Controller_1.Close_Country_Panel");
        // Fifteen flags, named 0 to 14, each get an Image that Host.Show checks for highlighting,
        // and a matching texture named Flag_0 to Flag_14.
        for (int i = 0; i < 15; i++)
        {
            Ui(i.ToString(), flags.transform, true, typeof(Image));
            gc1.Flag_Sprite_List.Add(new Texture2D(64, 40) { name = "Flag_" + i });
        }
        // Host.Show prints the name of this material's _MainTex texture as the current flag.
        gc1.Flag_Material = new Material { name = "Flag" };
        gc1.Store_Panel = Ui("Store_Panel", ui, true, typeof(Animator));
        Wire(Ui("Close", gc1.Store_Panel.transform), "Game_Controller_1.Close_Store");
        gc1.Warning_Panel = Ui("Warning_Panel", ui);
        // The pause panel starts hidden; the exit panel starts shown.
        back.Pause_Panel = Ui("Pause_Panel", ui, false);
        Wire(Ui("Resume", back.Pause_Panel.transform), "Back_Controller.Resume_From_Game");
        Wire(Ui("Exit", back.Pause_Panel.transform), "Back_Controller.Exti_From_Game");
        back.Exit_Panel = Ui("Exit_Panel", ui);
        Wire(Ui("Yes", back.Exit_Panel.transform), "Back_Controller.Yes_Exit");
        Wire(Ui("No", back.Exit_Panel.transform), "Back_Controller.No_Exit");

        // The heads-up display of a run.
        gc.Game_Play_Design = Ui("Game_Play_Design", ui);
        var hud = gc.Game_Play_Design.transform;
        Label("Score", Ui("Score_Box", hud).transform);
        Label("Distance", Ui("Distance_Box", hud).transform);
        Label("Time", Ui("Time_Box", hud).transform);
        gc.Speedometer = Ui("Speedometer", hud);
        gc.Speed_in_Speedometer = Label("Speed", gc.Speedometer.transform).gameObject;
        gc.Speed_Kato = Ui("Needle", gc.Speedometer.transform);
        // Red_Alert sits directly under the canvas, not under the gameplay display.
        gc.Red_Alert = Ui("Red_Alert", ui);
        gc.Starting_Counter_T = Label("Counter", hud);
        // Both the press and the release keys go to the brake bar. It carries an Image, so
        // Host.Show prints it as a fill.
        gc.Break = Wire(Ui("Brake_Bar", hud, true, typeof(Image)), "Game_Controller_1.Break_On", "Game_Controller_1.Break_Off");
        Ui("Break_Used", gc.Break.transform, true, typeof(Image));
        gc.Siren_R = Wire(Ui("Siren_Button", hud), "Game_Controller.Siren_Down", "Game_Controller.Start_Siren");
        gc.Siren_B = Ui("Siren_Bar", hud, true, typeof(Image));
        gc.Siren_Count = Label("Siren_Count", hud).gameObject;
        string[] colours = { "Blue", "Green", "Yellow", "Red" };
        var bars = new[] { gc1.Blue, gc1.Green, gc1.Yellow, gc1.Red };
        var gauges = new[] { Ui("Gauge_1", hud), Ui("Gauge_2", hud) };
        // Each gauge gets Blue, Green, Yellow and Red bars in that order, and each colour list
        // holds its bar from Gauge_1 and then Gauge_2. These bars have no Image, so Host.Show
        // prints their widths.
        for (int c = 0; c < 4; c++)
            for (int i = 0; i < 2; i++) bars[c].Add(Ui(colours[c] + "_Bar", gauges[i].transform));
        gc1.Plus20 = Ui("Plus_50", hud, true, typeof(Animator));
        Label("Plus_50_Sign", gc1.Plus20.transform, "+50");
        // The magnet timer starts hidden and is handed to Magnet_CS further down.
        var magnetTimer = Ui("Magnet_Timer", hud, false);
        Label("Magnet_Time", magnetTimer.transform);

        over.Continue_panel = Ui("Continue_panel", ui, true, typeof(Animator));
        Ui("Continue_Bar", over.Continue_panel.transform, true, typeof(Image));
        Wire(Ui("Continue", over.Continue_panel.transform, true, typeof(Button)), "Game_Over.Continue_Button");
        Wire(Ui("No_Thanks", over.Continue_panel.transform, true, typeof(Button)), "Game_Over.No_Thanxs_Button");
        over.GameOver_panel = Ui("GameOver_panel", ui, true, typeof(Animator));
        Ui("Title", over.GameOver_panel.transform);
        // Each result row has "Caption" as child 0 and "Result_" plus the row name as child 1.
        foreach (string row in new[] { "Score", "Best", "Coins", "Distance", "Time" })
        {
            var r = Ui(row + "_Row", over.GameOver_panel.transform);
            Label("Caption", r.transform, row);
            Label("Result_" + row, r.transform);
        }
        Wire(Ui("Retry", over.GameOver_panel.transform, true, typeof(Button)), "Game_Over.Retry_Button");
        Wire(Ui("Home", over.GameOver_panel.transform, true, typeof(Button)), "Game_Over.Home_Button");
        over.Tic_Tic_Sound = new AudioClip { name = "Tic_Tic", length = 0.5f };
        over.Game_over_Sound = new AudioClip { name = "Game_Over", length = 1f };

        start.Achivement_Panel = Ui("Achivement_Panel", ui, true, typeof(Animator));
        // There are 13 achievement rows. Each has a hidden "Reached" as child 0, which
        // Start_CS.Manage_Achivement switches on and Host.Show reads.
        for (int i = 1; i <= 13; i++) Ui("Reached", Ui("Achivement_" + i, start.Achivement_Panel.transform).transform, false);
        start.adImage = Ui("Offline_Ad", ui, true, typeof(Image)).GetComponent<Image>();

        // Ads, leaderboard and store.
        var ads = Obj("Ads", null, true, typeof(GoogleMobileAdsDemoScript)).GetComponent<GoogleMobileAdsDemoScript>();
        // This is the same Total_Coin text the store is given below.
        ads.coinText = coins;
        ads.Loader = Ui("Loader", ui);
        Ui("Spinner", ads.Loader.transform);
        ads.No_Connection_Panel = Ui("No_Connection_Panel", ui);
        Wire(Ui("Close", ads.No_Connection_Panel.transform), "GoogleMobileAdsDemoScript.Close_No_Connection_Panel");
        Obj("Leader_Board", null, true, typeof(Leader_Board)).GetComponent<Leader_Board>().Authentication = Ui("Authentication", ui);
        var store = Obj("Purchaser", null, true, typeof(Purchaser)).GetComponent<Purchaser>();
        store.coinText = coins;
        string[] packs = { "BuyConsumable", "BuyConsumable1", "BuyConsumable2", "BuyConsumable3", "BuyConsumable4" };
        // Pack_1 to Pack_5 go under the store panel and are wired to BuyConsumable through
        // BuyConsumable4. Product_Price keeps their Price labels in pack order.
        store.Product_Price = Enumerable.Range(1, 5).Select(i => Label("Price_" + i, Wire(Ui("Pack_" + i, gc1.Store_Panel.transform), "Purchaser." + packs[i - 1]).transform)).ToArray();

        // Sounds: click, siren, coin, engine, countdown, crash, tick and game over, brake.
        foreach (string sound in new[] { "Click", "Siren", "Coin", "Engine", "Countdown", "Crash", "Tic_Tic", "Brake" })
        {
            // Each sound object gets a 0.2-second clip. The list keeps the array's order, which is
            // the order Host.Show prints the volumes in.
            var s = Obj(sound + "_Sound", null, true, typeof(AudioSource));
            s.GetComponent<AudioSource>().clip = new AudioClip { name = sound, length = 0.2f };
            gc.Sounde_Contro_List.Add(s);
        }

        // Cameras and sky.
        gc.Main_Camera = At(Obj("Main_Camera", null, false), 0, 34, 36);
        gc.Camera2 = At(Obj("Camera2", null, false), 0, 8, 50);
        gc.Stage_Camera = At(Obj("Stage_Camera"), 0, 3, 50);
        gc.Night_Sky = Obj("Night_Sky");

        // The cars: shown in the menu, and driven. Children 2 and 3 mark the car's sides, 4 is
        // the siren's Detector, 7 the siren light.
        int[] min = { 70, 75, 80, 85, 90 }, max = { 150, 160, 170, 180, 190 };
        for (int i = 0; i < 5; i++)
        {
            // Display cars stand at z 55. Driven cars start at z 60, the start that
            // Tree_Generation measures from.
            gc.Display_Cars_list.Add(At(Obj("Display_Car_" + (i + 1), null, true, typeof(Rotate_Display_Car)), 0, 0, 55));
            var car = At(Obj("Car_" + (i + 1), null, true, typeof(Rigidbody), typeof(Car_Moving)), 0, 1, 60);
            car.tag = "Main_Car";
            car.GetComponent<Rigidbody>().isKinematic = true;
            Box(car, Vector3.zero, new Vector3(1.6f, 2f, 4f), false);
            // Child 0, Rear_Light_L, is the sprite whose name Host.Show prints as the rear lights.
            Obj("Rear_Light_L", car.transform, true, typeof(SpriteRenderer));
            Obj("Rear_Light_R", car.transform, true, typeof(SpriteRenderer));
            At(Obj("Left", car.transform), -0.8f, 0, 0);
            At(Obj("Right", car.transform), 0.8f, 0, 0);
            var detector = Obj("Detector", car.transform, false);
            detector.tag = "Detector";
            // The detector's trigger is centred 20 units ahead and is 30 long, so it covers local
            // z 5 to 35 and 8 units across. It starts hidden.
            Box(detector, new Vector3(0, 0, 20), new Vector3(8f, 2f, 30f), true);
            Obj("Smoke", car.transform);
            Obj("Head_Lights", car.transform);
            gc.Siren_List.Add(Obj("Siren", car.transform, false));
            gc.Players_Car_list.Add(car);
            gc.Cars_Min_Speed_list.Add(min[i]);
            gc.Cars_Max_Speed_list.Add(max[i]);
        }
        for (int car = 2; car <= 5; car++)
        {
            // Cars 2 to 5 each get four rear sprites, named Rear_car_index.
            var sprites = car == 2 ? gc1.Pa6al_Nu_Car2 : car == 3 ? gc1.Pa6al_Nu_Car3 : car == 4 ? gc1.Pa6al_Nu_Car4 : gc1.Pa6al_Nu_Car5;
            for (int i = 0; i < 4; i++) sprites.Add(new Sprite { name = "Rear_" + car + "_" + i });
        }

        // The start line, tunnels and road. Each road piece has its edges as triggers, just
        // outside the Red_Alert limits.
        for (int i = 0; i < 2; i++)
        {
            // The gates stand at x -6 and 6, at z 68. Child 0, "Door", is the part whose y
            // rotation Host.Show prints.
            var gate = At(Obj("Gate_" + (i + 1)), i == 0 ? -6 : 6, 0, 68);
            Obj("Door", gate.transform);
            gc.Gates.Add(Engine.Prefab(gate));
            gc.Tunnels.Add(Engine.Prefab(Obj("Tunnel_" + (i + 1), null, false)));
        }
        for (int track = 1; track <= 3; track++)
        {
            var list = track == 1 ? gc.Track_1 : track == 2 ? gc.Track_2 : gc.Track_3;
            for (int i = 0; i < 2; i++)
            {
                var type = track == 1 ? typeof(Road_Loop) : track == 2 ? typeof(Road_2_loop) : typeof(Road_3_Loop);
                // Each track has two pieces, at z 500 and z 1035 (500 + 535).
                var piece = At(Obj("Track_" + track + "_" + i, null, true, type), 0, 0, 500 + 535 * i);
                piece.tag = "Road";
                // The edge triggers cover x -12.5 to -6.5 and 7 to 13. Each is 600 long, running
                // from local z -470 to 130.
                Box(piece, new Vector3(-9.5f, 1, -170), new Vector3(6f, 6f, 600f), true);
                Box(piece, new Vector3(10f, 1, -170), new Vector3(6f, 6f, 600f), true);
                list.Add(piece);
            }
        }

        // Traffic: lanes -5, -1.8, 1.75 and 5.25.
        gc.Other_car_X_position.AddRange(new[] { -5f, -1.8f, 1.75f, 5.25f });
        for (int i = 0; i < 8; i++)
        {
            var traffic = Obj("Traffic_" + (i + 1), null, true, typeof(Rigidbody), typeof(other_cars_Moving), typeof(Main_Car_Detector));
            traffic.tag = "Other_Car";
            // The traffic limits are the outermost lanes, -5 and 5.25.
            traffic.GetComponent<other_cars_Moving>().boundary_For_Other_cars.AddRange(new[] { -5f, 5.25f });
            Box(traffic, Vector3.zero, new Vector3(1.6f, 2f, 4f), true);
            // Body is child 0, so the indicators are children 1 and 2, the ones Host.Show reads as
            // "<" and ">".
            Obj("Body", traffic.transform);
            Obj("Indicator_Left", traffic.transform, false);
            Obj("Indicator_Right", traffic.transform, false);
            gc.Other_cars.Add(Engine.Prefab(traffic));
        }

        // Coins, their particles, the magnet and the trees.
        gc.Coin_particle_prefabs = Engine.Prefab(Obj("Coin_Particle", null, false));
        // The coin prefab stands at z 100 with a 1.5 by 3 by 1.5 trigger box.
        var coin = Engine.Prefab(At(Obj("Coin", null, true, typeof(Coin_Rotation)), 0, 1, 100));
        coin.tag = "Coin";
        Box(coin, Vector3.zero, new Vector3(1.5f, 3f, 1.5f), true);
        Obj("Coin_Generation", null, true, typeof(Coin_Generation)).GetComponent<Coin_Generation>().Coin_Prefabs = coin;
        var magnet = Obj("Magnet", null, true, typeof(Magnet_CS));
        Obj("Magnet_Model", magnet.transform);
        // The magnet's trigger box is 2 by 4 by 2, centred on the magnet.
        Box(magnet, Vector3.zero, new Vector3(2f, 4f, 2f), true);
        magnet.GetComponent<Magnet_CS>().magnet_Timer = magnetTimer;
        var trees = Obj("Tree_Generation", null, true, typeof(Tree_Generation)).GetComponent<Tree_Generation>();
        trees.Normal_Tree_Prefabs = Engine.Prefab(Obj("Tree"));
        trees.Mist_Tree_Prefabs = Engine.Prefab(Obj("Mist_Tree"));
    }
}
