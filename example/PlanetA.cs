/*
 * Builds the PlanetA scene by making GameObjects, adding the game's components and setting their
 * fields by name through Host.Set, then drives it from one-line text commands. Load registers
 * Build with Host and loads it. Play parses a command and turns it into key presses, a count of
 * Host frames, a reported contact or a printed state line. Key holds and waits both move time only
 * through Frames, so every step runs Host's full frame. Show finds its objects by the names Build
 * gives them, so renaming an object in Build breaks Show.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the PlanetA scene: builds it from the scripts as Unity's loader would,
/// with placeholder clips and materials, and plays host events on it.
/// </summary>
public static class PlanetA
{
    /// <summary>Registers the scene under its name, so that a LoadScene("PlanetA") builds it again, and loads it.</summary>
    public static void Load()
    {
        // Registering first lets a later SceneManager.LoadScene("PlanetA") rebuild through the
        // same builder, because Host.Load looks the builder up by name and its dictionary indexer
        // throws for an unregistered name.
        Host.Register("PlanetA", Build);
        Host.Load("PlanetA");
    }

    /// <summary>
    /// One host event: press KEY, hold KEY N (frames), wait S (seconds), enter A B / exit A B
    /// (A's collider enters / leaves B's trigger), touch A B / part A B (a collision begins / ends), show.
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Matching the first word together with the word count means a known command with the
        // wrong number of words, or a number that does not parse, falls to default and is printed
        // as skipped. A blank line splits to an empty array, so FirstOrDefault gives null and the
        // first case ignores it.
        switch (words.FirstOrDefault(), words.Length)
        {
            case (null, _):
                break;
            case ("press", 2):
                Hold(words[1], 1);
                break;
            case ("hold", 3) when int.TryParse(words[2], out int frames):
                Hold(words[1], frames);
                break;
            case ("wait", 2) when float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // A wait becomes a whole number of fixed frames, rounded to the nearest. With
                // fixedDeltaTime 0.02, "wait 1" runs 50 frames; a negative wait gives a negative
                // count and runs none.
                Frames((int)MathF.Round(seconds / Time.fixedDeltaTime));
                break;
            // Both names must be found in the scene, or the line is skipped. The word sets the two
            // flags: enter and exit are triggers, while enter and touch begin a contact. For
            // example, "part Player Enemy" gives trigger false and begin false, which sends
            // OnCollisionExit.
            case ("enter" or "exit" or "touch" or "part", 3) when Host.Find(words[1]) is GameObject a && Host.Find(words[2]) is GameObject b:
                Host.Contact(a, b, words[0] is "enter" or "exit", words[0] is "enter" or "touch");
                break;
            case ("show", 1):
                Console.WriteLine(Show());
                break;
            default:
                Console.WriteLine("skipped: " + line);
                break;
        }
    }

    /// <summary>
    /// The key is pressed before the frames run and released after them, so it is down through each
    /// of those frames. "press" is a hold of one frame.
    /// </summary>
    static void Hold(string key, int frames)
    {
        Keyboard.current.Press(key);
        Frames(frames);
        Keyboard.current.Release(key);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /// <summary>
    /// Each entry looks its object up by name, so a missing object gives a NullReferenceException
    /// here. The camera shown is the first active one in scene order, and TitleCamera is made
    /// before PlayCamera.
    /// </summary>
    static string Show()
    {
        var player = Host.Find("Player");
        var items = player.GetComponent<PlayerItems>();
        var music = player.GetComponent<AudioSource>();
        var rocket = Host.Find("Rocket").GetComponent<RocketConstruction>();
        // This checks the object's own active flag, not its parents', so a child of a hidden HUD
        // can still read as shown.
        string Shown(string name) => Host.Find(name).activeSelf ? "shown" : "hidden";
        string Text(string name) => Host.Find(name).GetComponent<TextMeshProUGUI>().text;
        return string.Join(" | ",
            "status " + player.GetComponent<PlayerControl>().gameStatus,
            "camera " + Host.objects.First(o => o.activeInHierarchy && o.GetComponent<Camera>() != null).name,
            "O2 " + Host.Find("O2Slider").GetComponent<Slider>().value.ToString("F2", CultureInfo.InvariantCulture),
            "helmet " + Host.Find("Helmet").transform.localScale,
            $"held w {items.whiteBubbles} g {items.greenBubbles}",
            "new-game text " + Shown("NewGameText"),
            "game HUD " + Shown("GameHUD"),
            $"rocket HUD {Shown("RocketHUD")} w {Text("RocketWhiteText")} g {Text("RocketGreenText")}",
            $"charger HUD {Shown("O2HUD")} {Text("ChargerText")}",
            $"rocket w {(rocket.whiteBubblesCompleted ? "done" : "open")} g {(rocket.greenBubblesCompleted ? "done" : "open")}",
            $"charger {(Host.Find("O2Charger").GetComponent<O2Charger>().completed ? "completed" : "open")} ({Host.Find("ChargerBase").GetComponent<MeshRenderer>().materials[0].name})",
            $"position {player.transform.position} velocity {player.GetComponent<Rigidbody>().linearVelocity}",
            "Status " + Host.Find("Astronaut").GetComponent<Animator>().GetInteger("Status"),
            "music " + (music.isPlaying ? music.clip.name + (music.loop ? " (loop)" : "") : "none"),
            "bubbles in scene " + Host.objects.Count(o => o.GetComponent<WhiteBubble>() != null));
    }

    /// <summary>
    /// Objects join Host's scene in the order they are made, and that order is the order in which
    /// they receive messages. The HUD objects are made first because later components take them as
    /// field values.
    /// </summary>
    static void Build()
    {
        var hud = Make("HUD");
        var newGameText = Make("NewGameText", hud);
        var gameHud = Make("GameHUD", hud);
        var slider = Make("O2Slider", gameHud);
        Add<Slider>(slider);
        var rocketHud = Make("RocketHUD", hud);
        var rocketWhiteText = Add<TextMeshProUGUI>(Make("RocketWhiteText", rocketHud)).gameObject;
        var rocketGreenText = Add<TextMeshProUGUI>(Make("RocketGreenText", rocketHud)).gameObject;
        var o2Hud = Make("O2HUD", hud);
        var chargerText = Add<TextMeshProUGUI>(Make("ChargerText", o2Hud)).gameObject;
        // Only the new-game text is visible after loading; the game, rocket and charger HUDs start
        // hidden.
        gameHud.SetActive(false);
        rocketHud.SetActive(false);
        o2Hud.SetActive(false);

        var titleCamera = Add<Camera>(Make("TitleCamera", null, new Vector3(0, 30, -30)));
        var startPoint = Make("StartPoint", null, new Vector3(0, 10.5f, 0));
        // The player starts at StartPoint's world position (0, 10.5, 0), which is also the
        // respawnPos given to PlayerMovements.
        var player = Make("Player", null, startPoint.transform.position, "Player");
        var pivot = Make("CameraPivot", player);
        var directionPosition = Make("DirectionPosition", pivot, new Vector3(0, 0, -1));
        var playCamera = Add<Camera>(Make("PlayCamera", pivot, new Vector3(0, 3, -8)));
        var model = Make("Astronaut", player);
        var anim = Add<Animator>(model);
        Add<StartClip>(model);
        var helmet = Make("Helmet", model, new Vector3(0, 1.6f, 0));

        // The names must match the component's declared fields exactly, or Host.Set throws
        // MissingFieldException. The cameras array puts the title camera first.
        Add<PlayerControl>(player, "o2Max", 100, "o2Level", 100, "o2ToCharge", 2, "o2Time", 1f,
            "helmetObj", helmet, "newGameTxt", newGameText, "slider", slider, "gameHUD", gameHud, "anim", anim,
            "cameras", new[] { titleCamera, playCamera }, "gameMusic", Clip("GameMusic"), "inicialMusic", Clip("InicialMusic"));
        var movements = Add<PlayerMovements>(player, "moveSpeed", 20f, "rotateSpeed", 90f, "camPivot", pivot.transform,
            "respawnPos", startPoint.transform, "directionPosition", directionPosition, "meshTransform", model.transform,
            "animationTransform", model.transform, "jumpSpeed", 5f, "anim", anim, "rocketHud", rocketHud, "O2Hud", o2Hud,
            "waitTime", 0.5f);
        // While disabled, PlayerMovements gets no Start, FixedUpdate or Update from Host, because
        // Host skips behaviours that are not running.
        movements.enabled = false;
        Add<PlayerAnimationsMethods>(model, "playerMovements", movements);
        Add<PlayerItems>(player, "whiteBubblesCapacity", 5, "greenBubblesCapacity", 2);
        Add<Rigidbody>(player);
        // Contact takes the player's first Collider, this BoxCollider, so contacts involving the
        // player are ignored until it is enabled.
        Add<BoxCollider>(player).enabled = false;
        Add<AudioSource>(player);

        var planet = Make("Planet", null, Vector3.zero, "Planet");
        Add<PlanetData>(planet, "planetGravity", 10f, "maxSpeed", 8f);
        Add<Collider>(planet);

        // The white bubble is removed from the scene before its components are added. Load
        // therefore never wakes it, and it gets no frame messages; it serves only as the object
        // TreeScript is given to copy.
        var whiteBubble = Bubble(Host.Prefab(Make("WhiteBubble")), "w", 2f);
        var tree = Make("Tree", null, new Vector3(0, 0, 10.5f));
        Add<TreeScript>(tree, "popUpMinTime", 1f, "popUpMaxTime", 3f, "popUpMinNumber", 1f, "popUpMaxNumber", 3f,
            "maxBubbles", 3, "whiteBubble", whiteBubble, "pointsOfPops",
            new[] { Make("PopPoint1", tree, new Vector3(1, 0, 3)).transform, Make("PopPoint2", tree, new Vector3(-1, 0, 3)).transform });
        // The green bubble is a live scene object with popSpeed 0, and its colour "g" matches the
        // key PlayerItems.addBubble accepts.
        Bubble(Make("GreenBubble", null, new Vector3(3, 10.5f, 0)), "g", 0f);

        // The Collider is added after RocketConstruction so that Contact can find it and reach the
        // rocket. O2Charger below gets its Collider the same way.
        Add<RocketConstruction>(Make("Rocket", null, new Vector3(-5, 9, 0), "Rocket"), "whiteBubblesNeeded", 3,
            "greenBubblesNeeded", 1, "whiteBubbleTXT", rocketWhiteText, "greenBubbleTXT", rocketGreenText).gameObject.AddComponent<Collider>();
        var chargerBase = Make("ChargerBase", null, new Vector3(0, 9, -5));
        // Show prints the name of this first material, which reads "ChargerEmpty" until the array
        // is replaced.
        Add<MeshRenderer>(chargerBase).materials = new[] { new Material { name = "ChargerEmpty" } };
        Add<O2Charger>(Make("O2Charger", chargerBase, Vector3.zero, "Recharge"), "fullMaterial", new[] { new Material { name = "ChargerFull" } },
            "whiteBubblesNeeded", 2, "whiteBubbleTXT", chargerText).gameObject.AddComponent<Collider>();
        Add<Collider>(Make("Enemy", null, new Vector3(5, 9, 5), "Enemy"));
        Add<Collider>(Make("Checkpoint", null, new Vector3(0, 9, 9), "ResPos"));
    }

    static GameObject Bubble(GameObject bubble, string color, float popSpeed)
    {
        Add<WhiteBubble>(bubble, "color", color, "popSpeed", popSpeed, "popBorn", Clip("PopBorn"), "getSound", Clip("GetSound"));
        Add<Rigidbody>(bubble);
        Add<AudioSource>(bubble);
        Add<Collider>(bubble);
        return bubble;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position counts from the parent. With no
    /// parent it is a world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.localPosition = position;
        return made;
    }

    /// <summary>
    /// Fields come as name, value pairs: an odd count makes fields[i + 1] throw
    /// IndexOutOfRangeException, and a name that is not a string throws InvalidCastException. The
    /// values are set before any Awake runs, because Load wakes objects only after Build returns.
    /// </summary>
    static T Add<T>(GameObject target, params object[] fields) where T : Component, new()
    {
        var component = target.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Host.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };
}
