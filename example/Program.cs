// The start does the host's part: it builds the game's scenes in code and feeds the game taps,
// tilt and button clicks read from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Layer number given to each obstacle; Level hands Ball the mask 1 &lt;&lt; 8 = 256, and the
    /// overlap check tests a collider's own layer bit against that mask.
    /// </summary>
    const int PlatformLayer = 8;

    public static void Main()
    {
        Build();
        SceneManager.LoadScene(0);
        // LoadScene only queues the load; this first frame builds scene 0 and runs Awake and Start
        // before any command is read.
        Engine.Frame();
        Run(Console.In);
        // The in-memory keys reach the file here, once input runs out or a quit was requested.
        PlayerPrefs.Save();
    }

    // Registers the scenes in build order.
    public static void Build()
    {
        // Makes float.Parse in Command and the numbers printed by Show use a dot whatever the
        // machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Build indices follow this array: 0 menu, 1 level selection, 2 and 3 the two levels, 4
        // thanks; a level's finish loads number + 2, so level 1 leads to 3 and level 2 to 4.
        SceneManager.scenes = new Action[] { MainMenuScene, LevelSelection, () => Level(1), () => Level(2), Thanks };
    }

    public static void Run(TextReader input)
    {
        string line;
        // The quit flag is checked before each read, so after a quit the remaining lines stay
        // unread in input.
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // Runs of spaces collapse; a blank line gives no words, FirstOrDefault then yields null
        // and the null case ignores it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                // A touch exists for exactly one frame: the count is raised, one frame runs, and
                // it is cleared, so each tap also advances the game by one frame.
                Input.touchCount = 1;
                Engine.Frame();
                Input.touchCount = 0;
                break;
            case "tilt":
                // Only x is set, and the tilt stays in force for all later frames until the next
                // tilt command.
                Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded: 0.45 gives 27 frames, 0.1 gives
                // 6, and 0.005 gives none.
                for (int frame = (int)Math.Round(float.Parse(words[1]) * 60); frame > 0; frame--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                // For "click MainMenu.LoadGame 2" the object is MainMenu, the method LoadGame and
                // the optional third word the single argument.
                Click(words[1].Split('.'), words.ElementAtOrDefault(2));
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // Calls the public method of the behaviour on the named object, as its button would.
    static void Click(string[] target, string argument)
    {
        // The word is tried as an int, then as an object's name, and otherwise passed as the
        // string itself: "2" gives 2 and "ClearData" gives that object; with no word the method is
        // invoked with no arguments.
        object[] arguments = argument == null ? null : new[] { int.TryParse(argument, out int number) ? number : (object)GameObject.Find(argument) ?? argument };
        // Only the first object of that name is used, active or not; components lacking the method
        // are skipped by the null-conditional call.
        foreach (Component component in GameObject.Find(target[0]).components)
        {
            // DoNotWrapExceptions lets an exception from the called method surface as itself
            // instead of inside a TargetInvocationException.
            component.GetType().GetMethod(target[1])?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex} timeScale {Time.timeScale}");
        // Objects are listed in the order they were made, skipping those switched off.
        foreach (GameObject o in GameObject.all.Where(o => o.activeSelf))
        {
            Vector3 p = o.transform.position, s = o.transform.localScale;
            // Coordinates print with at most two decimals, followed by whatever Seen reports for
            // each component.
            Console.WriteLine($"{o.name} ({p.x:0.##}, {p.y:0.##}) scale ({s.x:0.##}, {s.y:0.##}){string.Concat(o.components.Select(Seen))}");
        }
    }

    // What a player sees of a component.
    static string Seen(Component c) => c switch
    {
        SpriteRenderer sprite => $" sprite alpha {sprite.color.a}",
        TrailRenderer trail => trail.enabled ? " trail on" : " trail off",
        TMP_Text text => text.enabled ? $" text alpha {text.color.a:0.##}" : " text hidden",
        Image image => $" fill {image.fillAmount}",
        _ => ""
    };

    static void MainMenuScene()
    {
        // The loading screen starts inactive; MainMenu receives it, its Image and the menu's own
        // AudioSource through private fields.
        GameObject loading = Inactive("LoadingScreen"), menu = new GameObject("MainMenu");
        Add<MainMenu>(menu, "loadingScreenObj", loading, "fillImage", loading.AddComponent<Image>(), "clickAudioSource", menu.AddComponent<AudioSource>());
        GameObject music = new GameObject("Music");
        music.AddComponent<BackGroundMusic>();
        music.AddComponent<AudioSource>();
    }

    static void LevelSelection()
    {
        Add<LevelManager>(new GameObject("LevelManager"), "textToFade", new GameObject("Locked").AddComponent<TMP_Text>());
        // Starts inactive; the ClearAllData buttons are clicked with this object as their
        // argument.
        Inactive("ClearData");
    }

    // Climbing straight up from Start hits the Platform; x held at 3 passes every obstacle.
    static void Level(int number)
    {
        // Ball and Start share a position, so the ball begins at Start.
        GameObject start = At("Start", 0, -4), ball = At("Ball", 0, -4);
        ball.tag = "Ball";
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<AudioSource>();
        Add<Collider2D>(ball, "size", new Vector2(0.5f, 0.5f));
        // Only bit 8 is set, so the ball's overlap test sees Platform, Orbiter and Pulse but not
        // the finish, which stays on layer 0.
        Add<Ball>(ball, "startPosition", start.transform, "platformLayer", (LayerMask)(1 << PlatformLayer), "ballColor", new Color(1, 1, 1, 1), "colisionRadius", 0.25f,
            "playText", new GameObject("PlayText"), "restartText", new GameObject("RestartText"), "particleTag", "Particle");
        Add<CameraFollow>(At("Camera", 0, -4), "target", ball.transform, "shakeDuration", 0.5f,
            "shakeCurve", new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 0.1f)), "smoothTimeCurve", new AnimationCurve(new Keyframe(0, 0.2f)));
        // Three copies of an inactive template, under the same tag as the ball's particleTag.
        Add<ObjectPool>(new GameObject("Pool"), "pools", new List<ObjectPool.Pool> { new ObjectPool.Pool { tag = "Particle", prefab = Inactive("Particle"), size = 3 } });
        // Spans x -3.5..1.5 and y -0.25..0.25, so a ball at x 0 meets it while one at x 3,
        // reaching left only to 2.75, does not.
        Obstacle("Platform", -1, 0, 5, 0.5f);
        // Starts 2 to the right of its centre at (-1, 4); at that radius its box reaches no
        // further right than 1.25.
        Add<CircluarMotionBall>(Obstacle("Orbiter", 1, 4, 0.5f, 0.5f), "rotationCenter", At("OrbitCenter", -1, 4).transform);
        // Curve keys 0, 1, 0 at times 0, 1 and 2; at its peak scale 2 the unit box spans x -2..0.
        Add<Larp>(Obstacle("Pulse", -1, 8, 1, 1), "scale", new Vector3(2, 2, 1), "curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1), new Keyframe(2, 0)));
        GameObject finish = At("Finish", 0, 11);
        // Eight wide at y 11, spanning x -4..4, so a ball held at x 3 still enters it.
        Add<Collider2D>(finish, "size", new Vector2(8, 0.5f), "isTrigger", true);
        // For level 1 this names key Level2 and build index 3; for level 2, Level3 and index 4,
        // the thanks scene.
        Add<LoadNextScene>(finish, "LevelTag", "Level" + (number + 1), "sceneID", number + 2);
        GameObject pause = new GameObject("PauseMenu");
        Add<PauseMenu>(pause, "clickAudioSource", pause.AddComponent<AudioSource>(), "pauseMenuPanel", Inactive("PausePanel"));
    }

    static void Thanks()
    {
        GameObject thanks = new GameObject("Thanks");
        Add<ThanksMsgForAll>(thanks, "clickAudioSource", thanks.AddComponent<AudioSource>());
    }

    static GameObject At(string name, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector2(x, y);
        return o;
    }

    /// <summary>
    /// Inactive objects are still found by name, so scripts and clicks can reach them.
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    static GameObject Obstacle(string name, float x, float y, float width, float height)
    {
        GameObject o = At(name, x, y);
        o.layer = PlatformLayer;
        // A box of the given width and height centred on (x, y).
        Add<Collider2D>(o, "size", new Vector2(width, height));
        return o;
    }

    // Sets the component's fields by name, as a scene file would.
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T component = o.AddComponent<T>();
        // Arguments come in name, value pairs; private fields are reachable too, and each value's
        // type must match its field, hence the LayerMask cast and the float literals.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
