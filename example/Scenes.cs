/*
 * Register puts BuildMenu and BuildMain into SceneManager.builders under the names that Program
 * passes to LoadScene. Each builder makes plain GameObjects with Make and Add, then fills their
 * components' fields by name through Host.Set, as a scene file would. Those names must match the
 * game's fields exactly, spelling included, or Host.Set throws MissingFieldException. The static
 * fields are set by the build that makes their objects: buttons by Menu, and player, aiBikes,
 * rider and cam by Main. pages is replaced by both builds. Put adds tagged pickups and obstacles
 * to the track of a built Main scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Menu and Main scenes as the Unity scenes hold them. Art is blank placeholders:
/// empty GameObjects.
/// </summary>
public static class Scenes
{
    // What the last built scenes hold, for the commands and the printed lines.
    public static Transform[] buttons;
    /// <summary>
    /// Menu fills this with five pages and Main with three; the report shows the first active one.
    /// </summary>
    public static GameObject[] pages;
    public static BikeControl player;
    public static BikeControl[] aiBikes;
    public static Animator rider;
    public static Transform cam;

    /// <summary>
    /// Tags whose colliders Put makes triggers. SlideObstacle is in both lists, so it becomes a
    /// trigger on layer 9.
    /// </summary>
    static readonly string[] triggers = { "Coin", "Fuel", "Booster", "NightTrigger", "StationTriggerExit", "SlideObstacle" };
    /// <summary>
    /// Tags that Put places on layer 9.
    /// </summary>
    static readonly string[] obstacles = { "Danger", "Danger2", "SlideObstacle", "Ramp", "RampBig" };

    public static void Register()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        // The keys are the scene names that Program loads.
        SceneManager.builders["Menu"] = BuildMenu;
        SceneManager.builders["Main"] = BuildMain;
    }

    /// <summary>
    /// The parent is set before localPosition, so position is relative to the parent. With no
    /// parent, the object is a root at the given point, or at zero by default.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var item = new GameObject(name);
        item.transform.parent = parent;
        item.transform.localPosition = position;
        return item;
    }

    /// <summary>
    /// Each component gets a GameObject of its own, made a child of parent.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// A label built disabled is left out of the report until something enables it.
    /// </summary>
    static Text Label(string name, GameObject page, bool enabled = true)
    {
        var label = Add<Text>(name, page.transform);
        label.enabled = enabled;
        return label;
    }

    // Only the first page shows at the start.
    static GameObject[] Pages(int count) => Enumerable.Range(0, count).Select(i =>
    {
        var page = Make("Page" + i);
        page.SetActive(i == 0);
        return page;
    }).ToArray();

    /// <summary>
    /// Eight numbered children, name0 to name7, are made under parent.
    /// </summary>
    static GameObject[] Models(string name, Transform parent) => Enumerable.Range(0, 8).Select(i => Make(name + i, parent)).ToArray();

    static void BuildMenu()
    {
        // Two groups of 9 buttons, each an Image with a Text child.
        var panel = Make("ChallengesPanel");
        buttons = new Transform[18];
        for (int i = 0; i < buttons.Length; i++)
        {
            // For i = 0 a new Group0 is made. For i = 1 to 8 each button joins buttons[i −
            // 1].parent, which is Group0. For i = 9 Group1 starts. This relies on buttons[i − 1]
            // being stored at the end of the previous pass.
            var button = Make("Button", i % 9 == 0 ? Make("Group" + i / 9, panel.transform).transform : buttons[i - 1].parent);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Add<Text>("Text", button.transform);
            buttons[i] = button.transform;
        }

        // Targets of each kind in turn, growing every fourth challenge.
        var challenges = Enumerable.Range(0, buttons.Length).Select(i => new ChallangeData
        {
            taregetScore = i % 4 == 0 ? 300 * (i / 4 + 1) : 0,
            targetJumps = i % 4 == 1 ? i / 4 + 1 : 0,
            targetCoins = i % 4 == 2 ? i / 4 + 1 : 0,
            targetFuels = i % 4 == 3 ? i / 4 + 1 : 0,
        }).ToArray();

        // Page 4 is the challenge's detail popup.
        pages = Pages(5);
        var handler = Make("ChallengesHandler");
        var completeEffect = Make("CompleteEffect", handler.transform);
        // The complete effect starts inactive.
        completeEffect.SetActive(false);
        // _challanges gets 18 targets in this order: index 0 a score of 300, 1 one jump, 2 one
        // coin, 3 one fuel, 4 a score of 600, and so on, up to 17 with five jumps.
        Host.Set(handler.AddComponent<ChallengesHandler>(), ("_challanges", challenges), ("detailsTxt", Label("Details", pages[4])),
                 ("DetailPop", pages[4]), ("challengesPanel", panel), ("completeEffect", completeEffect));
        // Menu's UIHandler gets only pages. Its panels and texts stay null, so only the
        // one-argument ShowPage can run on it.
        Host.Set(Make("UIHandler").AddComponent<UIHandler>(), ("pages", pages));
        Make("AdManager").AddComponent<AdManager>();
    }

    static void BuildMain()
    {
        // The road is centred at z 50000 and is 100000 long, so it spans z 0 to 100000. Its centre
        // is at y −0.5 and its height is 1, so its top lies at y 0.
        var road = Make("Road", null, new Vector3(0, -0.5f, 50000));
        road.layer = 11;
        road.AddComponent<Collider>().size = new Vector3(10, 1, 100000);

        player = Bike("Bike", false, 0);
        // In multiplay, two AI bikes ride at x −2 and 2 beside the player at 0. Other modes get an
        // empty array, not null.
        aiBikes = GameManager._mode == GameMode.multiplay ? new[] { Bike("AI1", true, -2), Bike("AI2", true, 2) } : new BikeControl[0];
        // This reads back the Animator that Bike stored as the player's _playerAnimator, so the
        // report can print its Turn value.
        rider = (Animator)Host.Get(player, "_playerAnimator");

        var offset = new Vector3(0, 2.7f, -3.5f);
        // The camera starts at the player's position plus the offset, which is (0, 2.7, −3.5) for
        // a player at the origin.
        cam = Make("Main Camera", null, player.transform.position + offset).transform;
        cam.gameObject.AddComponent<Camera>();
        Host.Set(cam.gameObject.AddComponent<CamFollowSimple>(), ("player", player.transform), ("offset", offset), ("distance", 60f));

        // Pages: 0 the ride, 1 pause, 2 the result, with a fail and a complete panel.
        pages = Pages(3);
        // Index 0 is the fail panel and index 1 the complete panel, selected through
        // UIHandler.ShowPage(2, panel).
        var panels = new[] { Make("FailPanel", pages[2].transform), Make("CompletePanel", pages[2].transform) };
        Host.Set(Make("UIHandler").AddComponent<UIHandler>(), ("pages", pages), ("panels", panels),
                 ("ingameDetail", Label("Detail", pages[0], false)), ("_challDetail", Label("Challenge", pages[0])),
                 ("scoreText", Label("Score", pages[2])), ("cashText", Label("Cash", pages[2])));

        var effects = Make("Effects").transform;
        var booster = Add<ParticleSystem>("BoosterEffect", effects);
        // The booster effect starts inactive.
        booster.gameObject.SetActive(false);
        Host.Set(Make("GameManager").AddComponent<GameManager>(), ("_player", player), ("boosterEffect", booster),
                 ("_collectEffect", Add<ParticleSystem>("CollectEffect", effects)), ("_message", Label("Message", pages[0], false)));

        var sound = Make("SoundManager");
        // SoundManager plays clips by index, so the order matters: source4clips has Engine at 0
        // and EngineBooster at 1, and in source3clips index 1, for example, is Crash.
        Host.Set(sound.AddComponent<SoundManager>(), ("source4clips", Clips("Engine", "EngineBooster")),
                 ("source3clips", Clips("Booster", "Crash", "Fuel", "Hit", "Coin")), ("source3", sound.AddComponent<AudioSource>()));
        // TrackCreator.Start hands this colour to the player's trail through SetParticleColor.
        Host.Set(Make("TrackCreator").AddComponent<TrackCreator>(), ("trackColor", new Color(0.2f, 0.6f, 1)), ("_bike", player));

        var controls = Make("Controls");
        Host.Set(controls.AddComponent<JumpSliderControl>(), ("_bike", player));
        // Both controls sit on one object and drive the same player bike.
        Host.Set(controls.AddComponent<RunnerControl>(), ("_bike", player), ("_runAnimControl", rider));
        Host.Set(Make("PlayerHelp").AddComponent<PlayerHelp>(), ("_hint", Label("Hint", pages[0])));
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    static BikeControl Bike(string name, bool ai, float x)
    {
        var bike = Make(name, null, new Vector3(x, 0, 0));
        bike.layer = 8;
        var root = bike.transform;
        // Tall enough to hold the origin of the ground ray, which then passes it.
        bike.AddComponent<Collider>().size = new Vector3(1, 2.5f, 2);
        var bikeAnimator = Add<Animator>("BikeBody", root);
        var light = Make("Light", root);
        light.SetActive(false);
        var bikeSet = Models("Bike", root);
        foreach (var model in bikeSet)
        {
            // Each of the eight bike models gets a wheel set to turn sideways.
            Add<BikeWheel>("Wheel", model.transform)._dir = BikeWheel.RotationDirection.side;
        }

        // AI bikes get turningAllowed false. The same Animator serves as _bikeAnimator, and its
        // transform serves as bikeBody, with Body2 under it.
        return Host.Set(bike.AddComponent<BikeControl>(), ("IsAI", ai), ("turningAllowed", !ai), ("bikeSet", bikeSet), ("bodySet", Models("Body", root)),
                        ("_soundSource", bike.AddComponent<AudioSource>()), ("_rigidBody", bike.AddComponent<Rigidbody>()),
                        ("tyre1", Make("Tyre1", root).transform), ("tyre2", Make("Tyre2", root).transform), ("handle", Make("Handle", root).transform),
                        ("_particles", Add<ParticleSystem>("Trail", root)), ("_playerAnimator", Add<Animator>("Rider", root)),
                        ("_bikeAnimator", bikeAnimator), ("bikeBody", bikeAnimator.transform), ("body2", Make("Body2", bikeAnimator.transform).transform),
                        ("bikeLight", light), ("sheildEffect", Make("Shield", root)));
    }

    /// <summary>
    /// StationTrigger is known but in neither list, so Put gives it layer 0 and a collider that is
    /// not a trigger.
    /// </summary>
    public static bool Knows(string tag) => tag == "StationTrigger" || triggers.Contains(tag) || obstacles.Contains(tag);

    /// <summary>
    /// Places an object with the tag on the track. Obstacles are on layer 9. The station is solid,
    /// since BikeControl locks steering when it collides with one.
    /// </summary>
    public static GameObject Put(string tag, float x, float z)
    {
        // Objects sit at y 0.5 above the road's top.
        var at = new Vector3(x, 0.5f, z);
        Transform train = null;
        if (tag == "Danger2")
        {
            // A part of a train whose root carries a SnakeControler.
            train = Make("Train", null, at).transform;
            train.gameObject.AddComponent<SnakeControler>();
            // The train root holds the point, so the part is placed at local zero under it and
            // ends up at the same world position.
            at = Vector3.zero;
        }

        var item = Make(tag, train, at);
        item.tag = tag;
        // Only the tags listed in obstacles get layer 9; every other tag gets layer 0.
        item.layer = obstacles.Contains(tag) ? 9 : 0;
        item.AddComponent<Collider>().isTrigger = triggers.Contains(tag);
        return item;
    }
}
