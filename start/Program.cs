// The host's part, done by Unity on a device: set the host settings, run the CDN replacement, place the scene
// objects, add LowPolyGameInit and run frames, feeding the input typed on stdin.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public static class GameHost
{
    /// <summary>The project's root folder (the one holding Resources/ and start/).</summary>
    public static string FindRoot()
    {
        // Climbs parent by parent, first from the executable's folder and then from the working
        // folder, and returns the first folder that holds both Resources and start;
        // GetDirectoryName gives null above the drive root, which ends a climb.
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (Directory.Exists(Path.Combine(dir, "Resources")) && Directory.Exists(Path.Combine(dir, "start")))
                {
                    return dir;
                }
            }
        }
        throw new DirectoryNotFoundException("run from inside the project folder");
    }

    /// <summary>
    /// Loads the scene and adds LowPolyGameInit, whose Start runs on the first frame. configure runs on the
    /// scene objects before that, as the inspector would (e.g. GameDebug's switches).
    /// </summary>
    public static void Start(string dataFolder, string cdnUrl, Action configure = null)
    {
        // Sets the invariant culture for this thread and for threads started later, so number
        // formats such as "{0:N1}" and float parsing give the same result on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string root = FindRoot();
        UnityHost.Reset();
        // Made before it becomes persistentDataPath, because the game writes files there; an
        // existing folder is left as it is.
        Directory.CreateDirectory(dataFolder);
        UnityHost.PersistentDataPath = dataFolder;
        UnityHost.DataPath = Path.Combine(root, "start", "package");
        UnityHost.StreamingAssetsPath = Path.Combine(UnityHost.DataPath, "assets");
        UnityHost.ResourcesPath = Path.Combine(root, "Resources");
        UnityHost.CdnUrl = cdnUrl;
        // Every prefab in start/Scene is loaded, so the objects that configure and the game look
        // up by name exist before LowPolyGameInit is added.
        foreach (string scene in Directory.GetFiles(Path.Combine(root, "start", "Scene"), "*.prefab"))
        {
            UnityHost.LoadScene(scene);
        }
        // Runs after the scene is loaded, so GameObject.Find can reach the scene objects, and
        // before LowPolyGameInit's Start reads them.
        if (configure != null)
        {
            configure();
        }
        new GameObject("LowPolyGameInit").AddComponent<LowPolyGameInit>();
    }
}

public static class Program
{
    const string Usage = "dotnet run --project start -- [seconds] [--offline] [--test-server] [--delete-data] [--data DIR]";

    public static int Main(string[] args)
    {
        // The defaults are a 30-second run and data kept in a "lowpoly" folder under the user's
        // local application data.
        float seconds = 30f;
        bool offline = false;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lowpoly");
        bool testServer = false, deleteData = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--offline": offline = true; break;
                case "--test-server": testServer = true; break;
                case "--delete-data": deleteData = true; break;
                case "--data": data = args[++i]; break;
                default:
                    // Any argument that is not a flag is read as the run length, so with several
                    // numbers the last one wins; a word that is not a number prints the usage and
                    // exits with 2.
                    if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine(Usage);
                        return 2;
                    }
                    break;
            }
        }

        // With --offline no server starts, and the game gets a null CDN URL.
        CdnServer cdn = offline ? null : CdnServer.Start(Path.Combine(GameHost.FindRoot(), "start", "cdn"));
        GameHost.Start(data, cdn == null ? null : cdn.Url, () =>
        {
            GameDebug switches = GameObject.Find("GameDebug").GetComponent<GameDebug>();
            switches.TEST_SERVER_DATA = testServer;
            switches.DELETELOCALDATA = deleteData;
        });

        // Input typed while the game runs: "click PATH", "drag PATH dx dy [SURFACE]", "pinch in|out [STEPS]",
        // "key Escape", "quit".
        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        // stdin is read on its own thread, so the frame loop never waits on ReadLine; IsBackground
        // lets the process end while that thread is still waiting.
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Enqueue(line); }) { IsBackground = true }.Start();

        // The run stops at this fixed deadline or once Application.Quit has set
        // UnityHost.QuitRequested, whichever comes first.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end && !UnityHost.QuitRequested)
        {
            string command;
            // Every queued command is fed before the frame runs, so its effects show in that same
            // frame.
            while (commands.TryDequeue(out command))
            {
                Feed(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            UnityHost.Frame();
            // The pause keeps the loop to at most about 100 frames a second.
            Thread.Sleep(10);
        }
        if (cdn != null)
        {
            cdn.Dispose();
        }
        Console.WriteLine(UnityHost.QuitRequested ? "Application quit." : "Stopped after " + seconds + " s.");
        return 0;
    }

    public static void Feed(string[] words)
    {
        if (words.Length == 0) return;
        // words[1] names the target. When a case's guard fails, for example "click" with a name
        // that no object has, the command falls through to default.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        // The default of 10 steps applies when no count is given; NumberStyles.None rejects signs,
        // so "pinch in -3" is reported as unknown.
        int steps = 10;
        switch (words[0])
        {
            case "click" when target != null:
                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "drag" when target != null && words.Length > 3:
                Vector2 delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                // The messages come in the order a real touch sends them: press, drag start, drag,
                // drag end, release.
                target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                // hoveredObject is set only around OnDragEnd and cleared right after, so the
                // release that follows sees no drop target.
                UICamera.hoveredObject = words.Length > 4 ? GameObject.Find(words[4]) : null; // what lies under the finger
                target.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
                UICamera.hoveredObject = null;
                target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
            case "pinch" when words.Length > 1 && (words[1] == "in" || words[1] == "out")
                && (words.Length < 3 || int.TryParse(words[2], NumberStyles.None, CultureInfo.InvariantCulture, out steps)):
                Pinch(words[1] == "in", steps);
                break;
            // The key name must match a KeyCode member exactly, e.g. "Escape".
            case "key" when words.Length > 1 && Enum.TryParse(words[1], out KeyCode key):
                UnityHost.PressKey(key);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown or not found: " + string.Join(" ", words));
                break;
        }
    }

    // Two fingers on the touch layer, pinching STEPS frames long (one pinch event a frame), then lifted, as EasyTouch
    // reports it.
    static void Pinch(bool pinchIn, int steps)
    {
        // The gesture is picked on GameTouchLayer because the pinch handler there only acts on
        // gestures picked on its own object; every event reports the same deltaPinch of 100.
        Gesture gesture = new Gesture { pickedObject = GameObject.Find("GameTouchLayer"), deltaPinch = 100f };
        EasyTouch.Raise(EasyTouch.EvtType.On_TouchStart2Fingers, gesture);
        // Each step runs a frame before raising its pinch event, so "pinch in 5" spans five
        // frames. The run deadline is not checked until the pinch ends.
        for (int i = 0; i < steps; i++)
        {
            Thread.Sleep(10);
            UnityHost.Frame();
            EasyTouch.Raise(pinchIn ? EasyTouch.EvtType.On_PinchIn : EasyTouch.EvtType.On_PinchOut, gesture);
        }
        EasyTouch.Raise(EasyTouch.EvtType.On_PinchEnd, gesture);
        EasyTouch.Raise(EasyTouch.EvtType.On_TouchUp2Fingers, gesture);
    }
}
