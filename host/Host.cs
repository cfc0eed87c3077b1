using System;
using System.Collections;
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
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Run(line);
    }

    /// <summary>Starts the game: the scene "Splash", which loads "Main".</summary>
    public Host()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Scenes["Splash"] = Scenes.BuildSplash;
        Engine.Scenes["Main"] = Scenes.BuildMain;
        Engine.LoadScene("Splash");
        Engine.RunFrame();
        Engine.RunFrame();
    }

    public bool Quit => Application.quitting;

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime); i > 0 && !Quit; i--) Engine.RunFrame();
                break;
            case "touch": Input.touching = true; break;
            case "release": Input.touching = false; break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0); break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.RunFrame();
                break;
            case "show": Show(); break;
            case "prefs": foreach (string p in PlayerPrefs.Lines()) Console.WriteLine(p); break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>Taps a button wired to a public method of the scene's component of that type.</summary>
    void Click(string target, string path)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        MonoBehaviour script = Engine.SceneObjects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
        MethodInfo method = script?.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            Console.WriteLine("No button for " + target);
            return;
        }
        object[] args = path == null ? null : new object[] { Find(path) };
        try
        {
            if (method.Invoke(script, args) is IEnumerator routine) script.StartCoroutine(routine);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>The object at a path of names, such as Country_Panel/Scroll/Viewport/Content/3.</summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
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
        var panels = Engine.SceneObjects.Where(o => o.name == "Canvas" && o.activeInHierarchy)
            .SelectMany(c => c.transform.Cast<Transform>()).Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name);
        Console.WriteLine("panels: " + string.Join(", ", panels));
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
            Console.WriteLine(o.name + ": " + o.GetComponent<Text>().text);
        if (Game_Controller.Instance == null) return;
        foreach (GameObject car in Game_Controller.Instance.Players_Car_list.Where(c => c.activeSelf))
            Console.WriteLine(car.name + ": speed " + car.GetComponent<Car_Moving>().Car_Speed.ToString("0.0", CultureInfo.InvariantCulture) + " at " + car.transform.position);
        foreach (GameObject cam in new[] { Game_Controller.Instance.Main_Camera, Game_Controller.Instance.Camera2 }.Where(c => c.activeSelf))
            Console.WriteLine(cam.name + " at " + cam.transform.position);
    }
}
