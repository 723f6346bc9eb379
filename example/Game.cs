// Does Unity's part for the scripts: builds each scene in code, runs the frames and passes typed input on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Both actions are passed to the PlayerScript that Build creates, and Command writes their
    /// values; the stub's ReadValue returns a value only after Enable has been called on the
    /// action.
    /// </summary>
    static readonly InputAction move = new(), shoot = new();

    static void Main()
    {
        Start();
        Console.Write(Screen());
        // Reads commands until input ends or a script calls Application.Quit, and prints the
        // screen after each one.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
        {
            Console.Write(Command(line));
        }
    }

    // Starts afresh in MainMenu.
    public static void Start()
    {
        // All engine state is static, so a restart must empty the live objects and coroutines left
        // over from any earlier game.
        Engine.live.Clear();
        Engine.routines.Clear();
        Application.quit = false;
        PlayerScript.gameEnded = false;
        // A new Mouse puts the pointer back at the camera's centre; with a null value, the move
        // action reads as a zero vector.
        Mouse.current = new();
        move.value = null;
        // The builder must be set before the first load, because SceneManager.Load calls it;
        // LoadScene only records the name, this frame's end builds MainMenu, and its scripts first
        // run on the next frame.
        SceneManager.build = Build;
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    // Runs one typed command and gives the screen after it.
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not a number becomes NaN, and the switch then counts it as -1 so that
        // only default matches; for example, "move 1 x" gives ("move", -1) and is reported as
        // unknown.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
        var buttons = GameObject.Find("Buttons")?.GetComponent<ButtonScript>();
        int frames = 1;
        switch (words.FirstOrDefault(), numbers.Any(float.IsNaN) ? -1 : numbers.Length)
        {
            // This case comes before the start and exit cases so that buttons is never null in
            // them.
            case ("start" or "exit", 0) when buttons == null:
                return "No buttons here.\n";
            case ("start", 0):
                buttons.StartGame();
                break;
            case ("exit", 0):
                buttons.ExitGame();
                break;
            case ("move", 2):
                move.value = new Vector2(numbers[0], numbers[1]);
                break;
            case ("mouse", 2):
                Mouse.current.position.value = new Vector2(numbers[0], numbers[1]);
                break;
            case ("shoot", 0):
                shoot.value = 1f;
                break;
            case ("wait", 1):
                // Seconds are turned into frames of Time.deltaTime each: at 0.02, "wait 0.5" runs
                // 25 frames, and "wait 0" or a negative time still runs one.
                frames = Math.Max(1, (int)Math.Round(numbers[0] / Time.deltaTime));
                break;
            default:
                return "Unknown command.\n";
        }
        // Every accepted command advances at least one frame, so move, mouse and shoot take effect
        // at once.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // Shoot stays pressed for only the first frame of a command, however many frames the
            // command runs.
            shoot.value = 0f;
        }
        return Screen();
    }

    static string Screen()
    {
        var screen = new StringWriter();
        screen.WriteLine($"[{SceneManager.GetActiveScene().name}]");
        foreach (var g in Engine.live)
        {
            var sprite = g.GetComponent<SpriteRenderer>();
            // The last column shows the sprite colour, "hidden" for a disabled sprite, the
            // background colour for a camera, and nothing for any other object.
            var colour = sprite == null ? g.GetComponent<Camera>()?.backgroundColor.ToString() : sprite.enabled ? sprite.color.ToString() : "hidden";
            screen.WriteLine($"  {g.name} at {g.transform.position} turned {g.transform.rotation.angle:0} {colour}");
        }
        return screen.ToString();
    }

    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            Add<CameraShake>(camera, "magnitudeDecay", 0.95f);
            Add<FollowScript>(camera, "offset", -10f, "smoothAmount", 5f);
            Add<ButtonScript>(new GameObject("Buttons"));
        }
        else if (scene == "MainGame")
        {
            var indicator = new GameObject("Indicator");
            // The indicator is taken out of the live list, so no frame runs its script and neither
            // Find nor the screen shows it; it serves only as the object handed to PlayerScript
            // below.
            Engine.live.Remove(indicator);
            indicator.AddComponent<SpriteRenderer>();
            Add<IndicatorScript>(indicator, "colorLinearDecayRate", 0.5f, "colorQuadraticDecayRate", 0.99f);
            var player = new GameObject("Player");
            Add<PlayerScript>(player, "move", move, "shoot", shoot, "shootCooldown", 0.5f, "moveSpeed", 5f, "soundIndicator", indicator);
            player.AddComponent<CircleCollider2D>();
            new GameObject("Bullet").AddComponent<SpriteRenderer>().enabled = false;
            var blindness = new GameObject("Blindness");
            blindness.AddComponent<SpriteRenderer>();
            Add<BlindnessScript>(blindness, "colorLinearDecayRate", 0.5f, "colorQuadraticDecayRate", 0.99f, "soundScale", 1f);
            Add<GridScript>(new GameObject("Grid"));
            // The three enemies are created at the origin with no turn, and the test or
            // EnemyScript moves them from there.
            for (int i = 0; i < 3; i++)
            {
                var enemy = new GameObject("Enemy") { tag = "Enemy" };
                Add<EnemyScript>(enemy, "turnTime", 2f, "speed", 1.5f);
                enemy.AddComponent<CircleCollider2D>();
            }
        }
        else if (scene == "YouDied")
        {
            var background = new GameObject("Red Background");
            background.AddComponent<SpriteRenderer>().color = new Color(1, 0, 0);
            Add<RedBackgroundScript>(background);
        }
    }

    // Adds a script and sets its [SerializeField] fields, as Unity sets them from scene data.
    static void Add<T>(GameObject owner, params object[] fields) where T : Component, new()
    {
        var script = owner.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The fields alternate between the name of a private field declared by T and its
            // value; a name that T does not declare makes GetField return null so SetValue throws,
            // and an odd count reads past the end of the array.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
    }
}
