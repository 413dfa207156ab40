/*
 * Drives the game from a text script. Start builds and loads the scenes, then Main reads commands
 * from standard input and turns each one into simulated input followed by engine frames, at 60
 * frames per game second. The wait, touch, key and drag commands advance time, while show only
 * prints the screen. The loop ends when input runs out or the engine asks to quit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scenes, starts at "intro" and runs 60 frames a second of game time,
/// reading one command a line from standard input (see README).
/// </summary>
public static class Program
{
    /// <summary>
    /// These are the press points for touch left and touch right: the middle of each screen half,
    /// at a quarter and three quarters of the width.
    /// </summary>
    static readonly Vector3 LeftHalf = new Vector3(Screen.width * 0.25f, Screen.height * 0.5f, 0);
    static readonly Vector3 RightHalf = new Vector3(Screen.width * 0.75f, Screen.height * 0.5f, 0);

    static CrossPromotionServer promotion;

    /// <summary>Where the game asks for its cross-promotion: CROSS_PROMO_URL, else the stand-in server.</summary>
    public static string CrossPromotionUrl { get; private set; }

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Anything after # is dropped so script lines can carry notes, and blank lines are
            // skipped without an echo.
            line = line.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            // A number that does not parse throws FormatException and a missing argument throws
            // IndexOutOfRangeException. Both print ? with the line, and the loop goes on.
            try { Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (FormatException) { Console.WriteLine("? " + line); }
            catch (IndexOutOfRangeException) { Console.WriteLine("? " + line); }
        }
        Application.Quit();
    }

    /// <summary>Registers the scenes and prefabs, loads "intro" and runs its first frame.</summary>
    public static void Start()
    {
        var seed = Environment.GetEnvironmentVariable("GAME_SEED");
        // Setting GAME_SEED fixes Random's sequence, so runs repeat.
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
        // The URL and server are set up only on the first Start; calling Start again keeps them.
        if (CrossPromotionUrl == null)
        {
            promotion = new CrossPromotionServer(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Sprite", "question.png")));
            CrossPromotionUrl = Environment.GetEnvironmentVariable("CROSS_PROMO_URL") ?? promotion.Address + "get_url";
        }
        // Prefabs are made before any scene is registered or loaded.
        Prefabs.Make();
        Engine.RegisterScene("intro", IntroScene.Make);
        Engine.RegisterScene("game", GameScene.Make);
        Engine.RegisterScene("collection", CollectionScene.Make);
        Engine.LoadScene("intro");
        // One frame runs so the intro's objects update once before the first command.
        Engine.Frame();
    }

    public static void Run(float seconds)
    {
        // Seconds become whole frames: 1.5 s gives 90 frames, and 0.005 s rounds to 0 frames. The
        // loop stops early once a quit is requested.
        int frames = (int)Math.Round(seconds * 60);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same in every locale.
    /// </summary>
    static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Command(string[] c)
    {
        switch (c[0])
        {
            case "wait": Run(Seconds(c[1])); break;
            case "click": Click(string.Join(" ", c.Skip(1))); break;
            // The key is held for exactly one frame and released on the next, so a frame sees both
            // the press and the release.
            case "key":
                var key = Enum.Parse<KeyCode>(c[1], true);
                Engine.SetKey(key, true);
                Engine.Frame();
                Engine.SetKey(key, false);
                Engine.Frame();
                break;
            case "touch":
                // For left or right, the third word is the duration. Any other second word is
                // itself the duration, and the press goes near the top centre at 90% of the
                // height, so "touch 2" holds there for 120 frames.
                bool side = c[1] == "left" || c[1] == "right";
                var at = c[1] == "left" ? LeftHalf : c[1] == "right" ? RightHalf : new Vector3(Screen.width * 0.5f, Screen.height * 0.9f, 0);
                Engine.SetMouse(true, at);
                Run(Seconds(c[side ? 2 : 1]));
                Engine.SetMouse(false, at);
                Engine.Frame();
                break;
            case "drag": Drag(Seconds(c[1])); break;
            case "background": Engine.ApplicationPause(true); break;
            case "foreground": Engine.ApplicationPause(false); break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("? unknown command " + c[0]); break;
        }
    }

    /// <summary>A finger on the collection: it moves the scroll view's content by dx pixels, then lets go.</summary>
    static void Drag(float dx)
    {
        var scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
        if (scroll == null) { Console.WriteLine("nothing to drag"); return; }
        var at = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        Engine.SetMouse(true, at);
        for (int i = 0; i < 20; i++)
        {
            // The content moves dx in 20 equal steps, one per frame, while the mouse is held. With
            // dx = -400 it moves 20 pixels left each frame.
            scroll.content.anchoredPosition += new Vector2(dx / 20, 0);
            Engine.Frame();
        }
        Engine.SetMouse(false, at);
        Engine.Frame();
    }

    static void Click(string name)
    {
        // When several active buttons share the name, the last one in Engine.Objects is clicked.
        var button = Engine.Objects.LastOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("no button " + name + " on the screen");
        else if (!button.enabled) Console.WriteLine("button " + name + " is disabled");
        else button.onClick.Invoke();
    }

    /// <summary>Prints the screen as text: texts, pets, buttons, and in play what is around the planet.</summary>
    static void Show()
    {
        Console.WriteLine($"--- {Engine.ActiveScene}, {Engine.FrameCount / 60f:F1} s ---");
        foreach (var go in Engine.Objects.ToArray())
        {
            if (!go.activeInHierarchy) continue;
            var text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text) && text.color.a > 0) Console.WriteLine($"{go.name}: {text.text}");
            var image = go.GetComponent<Image>();
            // A sprite named like 13_0 is printed as pet 13, the part before the first underscore.
            if (image != null && image.sprite != null && image.sprite.name.Contains('_') && image.sprite.texture != null)
                Console.WriteLine($"{go.name}: pet {image.sprite.name.Split('_')[0]}");
            var raw = go.GetComponent<RawImage>();
            if (raw != null && raw.texture != null) Console.WriteLine($"{go.name}: image {raw.texture.width}x{raw.texture.height}");
            if (go.tag == "Word") Console.WriteLine($"word {go.name} on {go.transform.parent.name}");
        }
        var buttons = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() is Button b && b.enabled).Select(o => o.name);
        Console.WriteLine("buttons: " + string.Join(", ", buttons));

        var player = GameObject.FindGameObjectWithTag("Player");
        var earth = UnityEngine.Object.FindObjectOfType<EarthObject>();
        if (player == null || earth == null) return;
        var centre = earth.transform.position;
        var up = player.transform.position - centre;
        string Around(Transform t)
        {
            var d = t.position - centre;
            // angle is the turn from the pet's up direction to the object, wrapped by (a + 540) %
            // 360 - 180 into -180 to 180, and a positive angle prints as right. With up at 90° and
            // the object at 60°, angle is 30, printed as 30° right; an object at 120° gives 30°
            // left. Height is the distance from the centre minus the planet collider's radius.
            float angle = (Mathf.Atan2(up.y, up.x) - Mathf.Atan2(d.y, d.x)) * Mathf.Rad2Deg;
            angle = (angle + 540) % 360 - 180;
            return $"{Math.Abs(angle):F0}° {(angle >= 0 ? "right" : "left")}, {d.magnitude - earth.GetComponent<SphereCollider>().radius:F1} above ground";
        }
        var flower = UnityEngine.Object.FindObjectOfType<FlowerObject>();
        if (flower != null) Console.WriteLine("flower: " + Around(flower.transform));
        var items = UnityEngine.Object.FindObjectOfType<ItemCreator>();
        if (items != null) foreach (var item in items.itemList) Console.WriteLine($"item {item.itemType}: " + Around(item.transform));
        var coins = UnityEngine.Object.FindObjectOfType<CoinCreator>();
        if (coins != null) foreach (var coin in coins.coinList.Where(x => x.gameObject.activeInHierarchy)) Console.WriteLine("coin: " + Around(coin.transform));
        var meteors = UnityEngine.Object.FindObjectOfType<MeteorCreator>();
        if (meteors != null) foreach (var m in meteors.meteorList) Console.WriteLine($"meteor {m.meteorType}: " + Around(m.transform));
    }
}
