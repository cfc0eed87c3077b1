using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game through the host, as `dotnet run --project host` runs it. Each launch
/// loads the game into a context of its own, so its static state starts afresh, as in a new process.
/// </summary>
public sealed class Game : IDisposable
{
    class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name is "Host" or "Game" or "Stubs" or "LitJson" ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static readonly string Www = FindWww();
    readonly Context context = new Context();
    readonly object host;
    public readonly string Data;
    public string Output;

    /// <summary>Starts the game; online points WWW_ROOT at the stand-in internet, www at another copy of it.</summary>
    public Game(bool online = false, string data = null, object prefs = null, int seed = 1, string www = null)
    {
        Data = data ?? Directory.CreateTempSubdirectory("racing-test").FullName;
        if (prefs != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs));
        Environment.SetEnvironmentVariable("DATA_PATH", Data);
        Environment.SetEnvironmentVariable("WWW_ROOT", www ?? (online ? Www : null));
        Environment.SetEnvironmentVariable("RANDOM_SEED", seed.ToString());
        Type type = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host");
        object made = null;
        Output = Capture(() => made = Activator.CreateInstance(type));
        host = made;
    }

    static string FindWww()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "www"))) return Path.Combine(dir.FullName, "stubs", "www");
        throw new DirectoryNotFoundException("stubs/www");
    }

    static string Capture(Action action)
    {
        var writer = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }

    /// <summary>Types the commands, one a line, and returns what the game printed.</summary>
    public string Do(params string[] commands) => Output = Type(commands);

    string Type(string[] commands)
    {
        MethodInfo run = host.GetType().GetMethod("Run");
        return Capture(() => { foreach (string c in commands) run.Invoke(host, new object[] { c }); });
    }

    public string Show(params string[] commands) => Do(commands.Append("show").ToArray());

    public Dictionary<string, string> Prefs() =>
        Type(new[] { "prefs" }).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim().Split('=', 2)).ToDictionary(p => p[0], p => p[1]);

    public bool Quit => (bool)host.GetType().GetProperty("Quit").GetValue(host);

    /// <summary>A test's own call to a stand-in, such as making the store pay.</summary>
    public void Set(string type, string field, object value) =>
        context.Assemblies.First(a => a.GetName().Name == "Stubs").GetType(type).GetField(field).SetValue(null, value);

    /// <summary>The value after "name: " in the last output.</summary>
    public string Line(string name)
    {
        Match m = Regex.Match(Output, "^" + Regex.Escape(name) + ": ?(.*?)\\r?$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value : null;
    }

    public float Number(string pattern) => float.Parse(Regex.Match(Output, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>From the start screen to a normal run whose countdown is over.</summary>
    public string Drive(string mode = "Normal_Mode_0") =>
        Show("click Game_Controller_1.Close_Country_Panel", "click Game_Controller.Start_Game", "click Game_Controller.Play_Game",
            "click Game_Controller." + mode, "wait 5.5");

    public void Dispose()
    {
        context.Unload();
        Environment.SetEnvironmentVariable("WWW_ROOT", null);
    }
}
