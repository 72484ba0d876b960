/*
 * Runs a console-driven session of the game. Main turns the Unity log off, calls Start, which
 * always runs the Loading scene's frame first and then the chosen scene. It then reads commands
 * until end of input or "quit". Command splits each line into a verb and its argument and passes
 * it to Press, Click, Rub, a key press, a timed run or Look. Press, Click and key end with Step,
 * so the next report already shows their effect. Look numbers animals and dirt patches from 1, and
 * Click's "#N" and Rub's N index into that same numbering.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The example host: starts a scene, runs frames and takes a player's typed commands,
/// one a line. What happens is done by the game's scripts; this only delivers input and prints.</summary>
public static class Host
{
    /// <summary>
    /// Seconds per simulated frame; at this step Rub's 20 frames make up its one second of rubbing.
    /// </summary>
    public const float FrameTime = 0.05f;
    const string Help = "commands: press BUTTON | click #N or NAME | rub N | key NAME | wait SECONDS | look | log on|off | quit";

    public static int Main(string[] args)
    {
        // The game scripts' log output is hidden from the start so only the host's text is
        // printed; "log on" brings it back.
        Debug.unityLogger.logEnabled = false;
        // The first command-line argument picks the scene; with none the Game scene is built.
        Start(args.Length > 0 ? args[0] : Scenes.Game);
        Console.WriteLine(Help);
        Console.Write(Look());
        string line;
        // The loop ends on end of input (ReadLine returns null) or on a line that is "quit" once
        // trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // Each command is echoed so a transcript shows which output belongs to which input.
            Console.WriteLine("> " + line);
            try
            {
                Console.Write(Command(line));
            }
            catch (Exception e)
            {
                // Any exception thrown while a command runs, for example int.Parse on "rub x", is
                // reduced to its message and the session goes on.
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>As a build does, starts at the loading screen (scene 0), whose frame loads the ads and
    /// sheet data; then loads the named scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Loading);
        Step();
        // When the requested scene is Loading itself, the loading frame has already run and
        // nothing is loaded twice.
        if (scene != Scenes.Loading)
        {
            EngineHost.LoadScene(scene);
            Step();
        }
    }

    /// <summary>Runs a frame; when that frame loaded another scene, runs the new scene's first frame too.</summary>
    public static void Step()
    {
        // The active scene's handle is read before the frame so that a scene switch during the
        // frame can be detected.
        int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().handle;
        EngineHost.Frame(FrameTime);
        // Only one extra frame is run, so if the new scene switches again at once, that second
        // switch is not followed.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().handle != scene)
            EngineHost.Frame(FrameTime);
    }

    public static string Command(string line)
    {
        // The split happens at the first space only, so "click Main Camera" passes "Main Camera"
        // whole as the argument.
        var parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        // Verbs are case-sensitive; any unknown verb returns the help text.
        switch (parts[0])
        {
            case "press":
                // Success returns an empty string so nothing is printed; only a failure adds a
                // line.
                return Press(arg) ? string.Empty : "no active button " + arg + "\n";
            case "click":
                return Click(arg) ? string.Empty : "nothing to click at " + arg + "\n";
            case "rub":
                // int.Parse throws on a non-number, and Main's catch reports it.
                return Rub(int.Parse(arg)) ? string.Empty : "no dirt patch " + arg + "\n";
            case "key":
                Input.PressKey(arg);
                Step();
                return string.Empty;
            case "wait":
                // The invariant culture makes "0.5" parse the same on every locale.
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture), FrameTime);
                return string.Empty;
            case "look":
                // Look runs no frame; it only reports the current state.
                return Look();
            case "log":
                // Any argument other than exactly "on" turns logging off.
                Debug.unityLogger.logEnabled = arg == "on";
                return string.Empty;
            default:
                return Help + "\n";
        }
    }

    /// <summary>Clicks an active, enabled button, as its onClick would run.</summary>
    public static bool Press(string name)
    {
        // GameObject.Find returns only active objects, so buttons inside a closed popup are not
        // found.
        var go = GameObject.Find(name);
        // Unity's bool conversion treats a missing or destroyed object as false, so a name that is
        // not found falls through to the check below.
        var button = go ? go.GetComponent<Button>() : null;
        // Only the component's enabled flag is checked before the listeners are invoked directly.
        if (!button || !button.enabled)
            return false;
        button.onClick.Invoke();
        Step();
        return true;
    }

    /// <summary>An animal of the current aviary by its number in look (#1, #2...), or an object by name.</summary>
    public static GameObject Target(string target)
    {
        if (target.StartsWith("#"))
        {
            var valters = ValterController.Instance;
            // "#0" gives n = -1 and "#x" makes int.Parse throw; either way no animal is chosen.
            int n = int.Parse(target.Substring(1)) - 1;
            // The result is null when there is no ValterController or no current aviary, so the
            // bounds test below returns null too.
            var fishs = valters && valters.currentValter ? valters.currentValter.animalManagger.fishs : null;
            // With three animals, "#2" returns fishs[1] and "#4" returns null.
            return fishs != null && n >= 0 && n < fishs.Count ? fishs[n].gameObject : null;
        }
        return GameObject.Find(target);
    }

    /// <summary>A pointer press on the object.</summary>
    public static bool Click(string target)
    {
        var go = Target(target);
        if (!go)
            return false;
        // The press happens at the current Input.mousePosition; after a Rub that is (700, 500),
        // the last rub position.
        var data = new PointerEventData { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
        // Every IPointerDownHandler on the object itself gets the same event data; handlers on its
        // children are not called.
        foreach (var handler in go.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(data);
        Step();
        return true;
    }

    /// <summary>The pointer enters dirt patch n (as look numbers them), rubs to and fro for a second, and leaves.</summary>
    public static bool Rub(int n)
    {
        var mud = MudController.Instance;
        // n is 1-based as in Look; 0, a negative value, or more than the patch count returns false
        // before anything happens.
        if (!mud || n < 1 || n > mud.muds.Count)
            return false;
        var patch = mud.muds[n - 1];
        var data = new PointerEventData();
        patch.OnPointerEnter(data);
        // Frames alternate x between 400 (even i) and 700 (odd i) at y 500: 20 frames of 0.05 s
        // each.
        for (int i = 0; i < 20; i++)
        {
            Input.mousePosition = new Vector3(i % 2 == 0 ? 400 : 700, 500, 0);
            // Frame is called directly rather than Step, so a scene switch during rubbing gets no
            // extra frame.
            EngineHost.Frame(FrameTime);
        }
        // The patch may have been destroyed while it was rubbed; Unity's bool check then skips the
        // exit call, and true is still returned.
        if (patch)
            patch.OnPointerExit(data);
        return true;
    }

    /// <summary>What the screen shows: open popups, texts, the level bar, aviaries, animals, dirt, sounds.</summary>
    public static string Look()
    {
        var s = new StringBuilder();
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        // The header shows the scene name, Time.time to one decimal, and "(paused)" when the time
        // scale is zero.
        s.AppendFormat(CultureInfo.InvariantCulture, "-- scene {0}, time {1:F1}s{2}\n", scene.name, Time.time, Time.timeScale == 0 ? " (paused)" : "");
        // The scene scan is listed once, and every query below reuses it.
        var all = Resources().ToList();
        // A popup is any object whose name starts with "Popup" and that is active in the
        // hierarchy.
        s.Append("open: " + string.Join(", ", all.Where(g => g.name.StartsWith("Popup") && g.activeInHierarchy).Select(g => g.name)) + "\n");
        // Continuation lines of a multi-line text are indented four spaces so they stay under
        // their label.
        foreach (var text in all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t && t.text.Length > 0))
            s.Append("  " + text.name + ": " + text.text.TrimEnd().Replace("\n", "\n    ") + "\n");
        var gm = GameManager.Instance;
        if (gm && gm.barExp)
            s.AppendFormat(CultureInfo.InvariantCulture, "level bar: {0:F2}\n", gm.barExp.fillAmount);
        var valters = ValterController.Instance;
        // The decor count skips entries equal to -1, which the algas array uses for an empty
        // place.
        if (valters && valters.valters != null)
            foreach (var valter in valters.valters)
            {
                var m = valter.animalManagger;
                s.AppendFormat("{0}{1}: type {2}, {3} animals, decor {4}\n", valter.name, valter == valters.currentValter ? " (current)" : "",
                    valter.animalType, m.fishs.Count, valter.algaController.algas.Count(a => a != -1));
                // Numbering starts at 1 to match the "#N" form that Target parses.
                for (int i = 0; i < m.fishs.Count; i++)
                    s.Append("  #" + (i + 1) + " " + Describe(m.fishs[i]) + "\n");
            }
        // Display animals are active FishBots whose manager has isMenu set, as the Menu scene's
        // tank does.
        var display = all.Select(g => g.GetComponent<FishBot>()).Where(f => f && f.parrentMannager && f.parrentMannager.isMenu && f.gameObject.activeInHierarchy).ToList();
        if (display.Count > 0)
            s.Append("display animals: " + string.Join(", ", display.Select(Describe)) + "\n");
        var mud = MudController.Instance;
        if (mud)
            s.Append("dirt patches: " + mud.muds.Count + "\n");
        // Food is counted as active objects carrying Worm; both the Worm and the Meat prefabs
        // carry it.
        var worms = all.Where(g => g.activeInHierarchy && g.GetComponent<Worm>()).Count();
        if (worms > 0)
            s.Append("food in aviaries: " + worms + "\n");
        // These are the names Press can find: active objects with an enabled Button.
        s.Append("buttons: " + string.Join(", ", all.Where(g => g.activeInHierarchy && g.GetComponent<Button>() && g.GetComponent<Button>().enabled).Select(g => g.name)) + "\n");
        s.Append("sounds playing: " + string.Join(", ", all.Select(g => g.GetComponent<AudioSource>()).Where(a => a && a.isPlaying).Select(a => a.name)) + "\n");
        return s.ToString();
    }

    /// <summary>
    /// The sex is shown only for adults, so a young animal reads, for example, "Animal0 young ,
    /// satiety 2, ...".
    /// </summary>
    static string Describe(FishBot f)
    {
        return string.Format("{0} {1} {2}{3}, satiety {4}, {5}, {6}s left", f.name, f.adult ? "adult" : "young",
            f.adult ? (f.isMale ? "male" : "female") : "", f.withBaby ? " with young" : "", f.Satiety, f.stateFish, f.TimeEnd());
    }

    /// <summary>Every object of the scene, parents before children.</summary>
    static System.Collections.Generic.IEnumerable<GameObject> Resources()
    {
        // The true argument includes inactive objects, which is why the queries in Look filter on
        // activeInHierarchy.
        return UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject);
    }
}
