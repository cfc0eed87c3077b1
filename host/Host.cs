/*
 * Runs the game without a screen, driven by text commands. The constructor registers the builders
 * for "Splash" and "Main", loads "Splash" and runs two frames. Main then reads standard input one
 * line at a time and passes each line to Run, until input ends or Quit turns true. Run splits the
 * line into words and either drives the frame loop and input state, taps a button through Click,
 * or prints the screen through Show. Click finds its button in Scenes.Buttons, and when the method
 * takes a parameter, it finds the argument object through Find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game's scripts. It loads the scene "Splash", runs the
/// frames and reads the player's commands, one a line, until the input ends or the game quits.
/// </summary>
public class Host
{
    public static void Main()
    {
        var host = new Host();
        string line;
        // Quit is checked before each read, so when a command makes the game quit, the loop ends
        // without reading another line.
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            // Only errors from a badly formed command are caught and reported. "click" alone fails
            // at words[1] with IndexOutOfRangeException, "wait x" raises FormatException, and
            // "click Foo" (no dot) raises ArgumentOutOfRangeException, which is an
            // ArgumentException. Any other exception ends the program.
            try { host.Run(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Cannot read the command: " + line);
            }
        }
    }

    /// <summary>Starts the game: the scene "Splash", which loads "Main".</summary>
    public Host()
    {
        // Setting the invariant culture makes every ToString("0.0") in Show print a dot as the
        // decimal separator on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Both builders are registered before any scene loads, because the splash scene later
        // loads "Main" by this name.
        Engine.Scenes["Splash"] = Scenes.BuildSplash;
        Engine.Scenes["Main"] = Scenes.BuildMain;
        Engine.LoadScene("Splash");
        Engine.RunFrame();
        Engine.RunFrame();
    }

    public bool Quit => Application.quitting;

    public void Run(string line)
    {
        // RemoveEmptyEntries means repeated spaces make no empty words, and a blank line gives
        // zero words, which is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
            case "wait":
                // The seconds are turned into a frame count. With a fixedDeltaTime of 0.02, "wait
                // 1" gives Math.Round(50) = 50 frames. A zero or negative time runs no frames, and
                // the loop stops early if the game quits.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime); i > 0 && !Quit; i--) Engine.RunFrame();
                break;
            // The touch stays on across later frames until a "release" command.
            case "touch": Input.touching = true; break;
            case "release": Input.touching = false; break;
            // Only the x axis of the tilt is set; y and z are always zero.
            case "tilt": Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0); break;
            case "key":
                // An unknown key name makes Enum.Parse throw ArgumentException, which Main
                // reports. After the press, one frame runs.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.RunFrame();
                break;
            case "show": Show(); break;
            case "prefs": foreach (string p in PlayerPrefs.Lines()) Console.WriteLine(p); break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Taps the scene's button wired to a public method of the scene's component of that type, while
    /// that button is on screen and, where it has a Button, enabled.
    /// </summary>
    void Click(string target, string path)
    {
        // The split is at the last dot, so a namespaced type still works:
        // "CompleteProject.Purchaser.BuyConsumable" gives type "CompleteProject.Purchaser" and
        // method "BuyConsumable".
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        // The first component in scene-object order whose short or full type name matches is used.
        MonoBehaviour script = Engine.SceneObjects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
        MethodInfo method = script?.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
        // The key is always built from the short type name, so a target given with its full name
        // still finds keys such as "Purchaser.BuyConsumable1".
        GameObject button = method == null ? null : Scenes.Buttons.GetValueOrDefault(script.GetType().Name + "." + methodName);
        // An object without a Button counts as enabled, because ?. yields null and null == false
        // is false.
        if (button == null || !button.activeInHierarchy || button.GetComponent<Button>()?.enabled == false)
        {
            Console.WriteLine("Nothing to tap for " + target);
            return;
        }
        // A method with parameters gets one argument: the object at the path. A missing path, or a
        // path that matches nothing, leaves null, which is reported below instead of invoked.
        object[] args = method.GetParameters().Length == 0 ? null : new object[] { path == null ? null : Find(path) };
        if (args != null && args[0] == null)
        {
            Console.WriteLine("Cannot read the command: click " + target + " " + path);
            return;
        }
        try
        {
            // When the method returns an IEnumerator, it is run as a coroutine on the same
            // component. An exception thrown inside the method is unwrapped and logged, so the
            // command loop keeps going.
            if (method.Invoke(script, args) is IEnumerator routine) script.StartCoroutine(routine);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>The object at a path of names, such as Country_Panel/Scroll/Viewport/Content/3.</summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // Each scene object with the first name is tried in turn. If a later name is missing under
        // one object, the next object with that first name is tried.
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.name == names[0]))
        {
            Transform t = o.transform;
            for (int i = 1; t != null && i < names.Length; i++)
                t = t.Cast<Transform>().FirstOrDefault(c => c.gameObject.name == names[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>Prints the screen: shown panels and texts, the car and the camera that follows it.</summary>
    void Show()
    {
        // The panels are the active direct children of each active Canvas.
        var panels = Engine.SceneObjects.Where(o => o.name == "Canvas" && o.activeInHierarchy)
            .SelectMany(c => c.transform.Cast<Transform>()).Select(t => t.gameObject).Where(o => o.activeSelf).ToList();
        Console.WriteLine("panels: " + string.Join(", ", panels.Select(o => o.name)));
        foreach (GameObject panel in panels.Where(o => o.transform.childCount > 0))
            Console.WriteLine(panel.name + ": " + string.Join(" ", panel.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name)));
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
            Console.WriteLine(o.name + ": " + o.GetComponent<Text>().text);
        // A bar with an Image prints its fill to three decimals. Any other bar prints its width
        // from the RectTransform, which every object built by Scenes.Ui carries.
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy && o.name.EndsWith("_Bar")))
            Console.WriteLine(o.name + ": " + (o.GetComponent<Image>() is Image i ? "fill " + i.fillAmount.ToString("0.000") : "width " + ((RectTransform)o.transform).sizeDelta.x.ToString("0")));
        Game_Controller game = Game_Controller.Instance;
        // Game_Controller.Instance is null while only the splash scene exists, so output stops
        // after the UI lines.
        if (game == null) return;
        // This walks Country_Panel, then Scroll, Viewport and Content as Scenes builds them. A
        // flag counts as highlighted when its Image is enabled.
        Transform flags = Game_Controller_1.Instance.Country_Panel.transform.GetChild(0).GetChild(0).GetChild(0);
        Console.WriteLine("Flag: " + Game_Controller_1.Instance.Flag_Material.textures["_MainTex"].name + ", highlighted "
            + string.Join(" ", flags.Cast<Transform>().Where(t => t.GetComponent<Image>().enabled).Select(t => t.gameObject.name)));
        // Child 1 of Start_Panel is "Menu". It counts as open at x scale 1, and a menu button
        // counts as marked when its child 0, "Down", is active.
        Transform menu = game.Start_Panel.transform.GetChild(1);
        if (game.Start_Panel.activeSelf)
            Console.WriteLine("Menu: " + (menu.localScale.x == 1f ? "open" : "closed") + ", marked "
                + string.Join(" ", game.Button_List.Where(b => b.transform.GetChild(0).gameObject.activeSelf).Select(b => b.name)));
        // The settings part names the first active child ("On" or "Off") of rows 0 and 1, which
        // are Music and Volume.
        Console.WriteLine("Volume: music " + game.GetComponent<AudioSource>().volume.ToString("0.00") + ", sounds "
            + string.Join(" ", game.Sounde_Contro_List.Select(s => s.GetComponent<AudioSource>().volume.ToString("0.00")))
            + (game.Setting_Panel.activeSelf ? ", settings show " + string.Join(" ", Enumerable.Range(0, 2).Select(r => game.Setting_Panel.transform.GetChild(r))
                .Select(r => r.gameObject.name + " " + r.Cast<Transform>().First(t => t.gameObject.activeSelf).gameObject.name)) : ""));
        // Achievement i is shown as reached when child 0 of panel child i-1, "Reached", is active.
        if (Start_CS.Instance.Achivement_Panel.activeSelf)
            Console.WriteLine("Achievements reached: " + string.Join(" ", Enumerable.Range(1, 13)
                .Where(i => Start_CS.Instance.Achivement_Panel.transform.GetChild(i - 1).GetChild(0).gameObject.activeSelf)));
        foreach (GameObject car in game.Display_Cars_list.Where(c => c.activeSelf))
            Console.WriteLine(car.name + " turned: " + car.transform.eulerAngles);
        if (game.Night_Sky.activeSelf) Console.WriteLine("Night_Sky");
        foreach (GameObject car in game.Players_Car_list.Where(c => c.activeSelf))
            Console.WriteLine(car.name + ": speed " + car.GetComponent<Car_Moving>().Car_Speed.ToString("0.0") + " at " + car.transform.position
                + (car.transform.GetChild(0).gameObject.activeSelf ? ", rear lights on " + car.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite?.name : ""));
        foreach (GameObject cam in new[] { game.Main_Camera, game.Camera2 }.Where(c => c.activeSelf))
            Console.WriteLine(cam.name + " at " + cam.transform.position);
        // The road part is printed only while the gameplay display is active.
        if (!game.Game_Play_Design.activeSelf) return;
        // The road ahead: what stands on it, where.
        Console.WriteLine("Traffic: " + string.Join(" ", game.Other_cars_1.Select(t => Place(t)
            + (t.transform.GetChild(1).gameObject.activeSelf ? "<" : "") + (t.transform.GetChild(2).gameObject.activeSelf ? ">" : ""))));
        Console.WriteLine("Coins: " + string.Join(" ", Coin_Generation.instance.Coins_List.Select(Place)));
        Console.WriteLine("Magnet: " + Place(Magnet_CS.Instance.gameObject));
        Console.WriteLine("Trees: " + string.Join(" ", Tree_Generation.Instance.Normal_Trees.Concat(Tree_Generation.Instance.Mist_Trees).Where(t => t.activeSelf).Select(t => t.name.Replace("(Clone)", "") + " " + Place(t))));
        Console.WriteLine("Road: " + string.Join(" ", game.Track_1.Concat(game.Track_2).Concat(game.Track_3).Concat(new[] { game.Tunnel_1, game.Tunnel_2 })
            .Where(t => t.activeSelf).Select(t => t.name.Replace("(Clone)", "") + " " + Place(t))));
        Console.WriteLine("Gates: " + game.Gate1.transform.GetChild(0).eulerAngles.y.ToString("0") + " " + game.Gate2.transform.GetChild(0).eulerAngles.y.ToString("0"));
    }

    /// <summary>
    /// Place gives x to one decimal, then z rounded. A position of (-1.8, 0, 123.6) prints as
    /// "-1.8/124".
    /// </summary>
    static string Place(GameObject o) => o.transform.position.x.ToString("0.0") + "/" + o.transform.position.z.ToString("0");
}
