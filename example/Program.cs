// The host's part: builds the scenes Unity would load, plays a key script (README) and shows the screen as text.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders: each method makes the objects of one scene and wires their script fields, so
/// Engine.Load can rebuild a scene from nothing after it clears the object list.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Engine.Load looks names up here, so loading a name missing from this dictionary throws
        // KeyNotFoundException.
        Engine.scenes["Start"] = Start;
        Engine.scenes["Level1"] = Level1;
        Engine.scenes["Ending"] = Ending;
    }

    public static void Start()
    {
        Text("Title", "Press any key to start, Q to quit");
        var menu = new GameObject("Menu");
        menu.AddComponent<GameStart>();
        menu.AddComponent<Exit_Game>();
    }

    public static void Level1()
    {
        var hud = new GameObject("HUD").AddComponent<ScoreManager>();
        hud.catText = Text("Cats", "");
        hud.UsageAmount = new GameObject("Hydrogen").AddComponent<Image>();
        hud.audioSource1 = Sound("Music");

        var player = Place("Player", 0, 0);
        player.tag = "Player";
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        // The controller's gravityScale is read once, while the scene is built and before its
        // Awake or Start have run.
        player.AddComponent<Rigidbody2D>().gravityScale = controller.gravityScale;
        controller.dashCD = new GameObject("Dash").AddComponent<Image>();
        controller.audioSource1 = Sound("Dash");
        controller.audioSource2 = Sound("Fly");
        controller.audioSource3 = Sound("Hit");

        new GameObject("Main Camera").AddComponent<CameraController>().transform.position = new Vector3(0, 0, -10);
        Bottle(8, 2.5f);
        Cat(11.5f, 4);
        Place("Building", 13, 6).tag = "building";
        // Collision compares twice the centre distance with the summed sizes, so this 1400×2 strip
        // spans x from -50 to 1350 and meets the 1×1 player once the player's y drops below -4.5.
        var ground = Place("Terrain", 650, -6);
        ground.tag = "Terrain";
        ground.GetComponent<Collider2D>().size = new Vector2(1400, 2);

        var tip = Text("Tip", "Right arrow: dash").gameObject;
        tip.SetActive(false);
        new GameObject("Tips").AddComponent<pressKey>().objectToActivate = tip;
    }

    public static void Ending()
    {
        var score = new GameObject("Score").AddComponent<ScoreLoader>();
        score.catText = Text("Cats", "");
        score.audioSource1 = Sound("Ending music");
    }

    /// <summary>
    /// Each placed object gets a 1×1 collider; Engine only tests pairs where one side has a
    /// Rigidbody2D, so objects built only by Place meet the player but not each other.
    /// </summary>
    public static GameObject Place(string name, float x, float y)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.AddComponent<Collider2D>();
        return o;
    }

    public static HydrogenBottle Bottle(float x, float y)
    {
        var o = Place("Bottle", x, y);
        o.AddComponent<SpriteRenderer>();
        var bottle = o.AddComponent<HydrogenBottle>();
        bottle.audioSource1 = o.AddComponent<AudioSource>();
        return bottle;
    }

    public static SaveCat Cat(float x, float y)
    {
        var o = Place("Cat", x, y);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<AudioSource>();
        return o.AddComponent<SaveCat>();
    }

    static TMP_Text Text(string name, string text)
    {
        var t = new GameObject(name).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Play prints the object's name, so each sound gets an object of its own to be told apart.
    /// </summary>
    public static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();
}

static class Program
{
    /// <summary>
    /// Each input line is a frame count and the keys held: "50 Space RightArrow" runs 50 frames
    /// with both keys held, then prints a status line. A blank line is skipped, and a bad count or
    /// key name throws from int.Parse or Enum.Parse, which is case-sensitive.
    /// </summary>
    static void Main()
    {
        Scenes.Register();
        Engine.Load("Start");
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            var keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
            // Checking hasQuit on each frame stops the count as soon as a script quits.
            for (int i = int.Parse(words[0]); i > 0 && !Application.hasQuit; i--) Engine.Frame(keys);
            Console.WriteLine(Status());
        }
        if (Application.hasQuit) Console.WriteLine("quit");
    }

    static string Status()
    {
        var s = $"{Time.time:0.00}s {Engine.scene}";
        foreach (var o in Engine.objects.Where(o => o.activeSelf))
        {
            if (o.GetComponent<TMP_Text>() is TMP_Text t) s += " | " + t.text.Replace("\n", "\\n");
            if (o.GetComponent<Image>() is Image i) s += $" | {o.name} {i.fillAmount:0.00}";
        }
        if (GameObject.FindGameObjectWithTag("Player") is GameObject p) s += $" | player ({p.transform.position.x:0.0}, {p.transform.position.y:0.0})";
        return s;
    }
}
