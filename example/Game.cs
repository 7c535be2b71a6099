/*
 * Builds the objects of each scene in code, tags them, and hands them to the engine layer through
 * SceneManager.build, which runs the builder whenever a scene switch happens. Frames advance in
 * fixed 0.02 s steps through PlayerLoop.Frame. Each typed command either calls the scene manager
 * script, sets a UI toggle, or sets Input state that is held for the command's frames and then
 * cleared. After every command the state of the current scene is read back through tag lookups and
 * printed as a status line. Start must run before Command, because Command looks up the
 * Scenemanager object built with the first scene.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host: builds each scene's objects, as Unity's scene files would, runs the frames and takes typed commands.
public static class Game
{
    /// <summary>
    /// Seconds per simulated frame, so "wait 50" advances Time.deltaTime by one second in total.
    /// </summary>
    const float step = 0.02f;
    const string help = "commands: play, menu, quit, music on|off, effects on|off, jump|left|right|up|down [frames], swipe DX DY, tap, wait FRAMES";

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        // Application.quitCalled is checked before each read, so no further line is read after a
        // command that quits; the loop also ends when standard input ends.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
            try {
                Console.WriteLine(Command(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine(help);
            }
        }
    }

    public static void Start()
    {
        // The builder must be in place before the first frame, because SceneManager.Switch calls
        // it during that frame.
        SceneManager.build = Build;
        SceneManager.LoadScene("intro");
        // LoadScene only records the name, so this frame builds intro at its end, and Run adds one
        // more frame so the new scripts get their Start.
        Run(1);
    }

    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word sets the frame count when it is an integer: "jump 5" holds Jump for 5
        // frames, while "music on" runs 1. A negative count runs no frames.
        int frames = words.Length > 1 && int.TryParse(words[1], out int count) ? count : 1;
        // Build makes a Scenemanager in every scene, so this lookup succeeds once Start has run.
        var manager = Find("Scenemanager").GetComponent<scenemanagement>();
        switch (words.FirstOrDefault()) {
            case "play": manager.gotoSceneMaingame(); break;
            case "menu": manager.gotoSceneIntro(); break;
            case "quit": manager.exitGame(); break;
            case "music":
            case "effects":
                // The toggles exist only in intro; in other scenes FindWithTag gives null and the
                // null-conditional gives a null toggle.
                var toggle = Find(words[0] == "music" ? "MusicToggle" : "EffectsToggle")?.GetComponent<Toggle>();
                if (toggle == null) return "no " + words[0] + " toggle here";
                // Any word other than "on" switches the toggle off.
                toggle.isOn = words[1] == "on";
                if (words[0] == "music") manager.setMusicState(toggle.isOn);
                else manager.setEffectsState(toggle.isOn);
                break;
            case "jump": Input.buttons.Add("Jump"); break;
            case "left": case "right": Input.axes["Horizontal"] = words[0] == "left" ? -1 : 1; break;
            case "up": case "down": Input.axes["Vertical"] = words[0] == "down" ? -1 : 1; break;
            case "swipe":
                // One Moved touch carrying the swipe delta.
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(words[1]), float.Parse(words[2])) } };
                // The count was parsed from DX, so without this reset "swipe 450 0" would hold the
                // touch for 450 frames.
                frames = 1;
                break;
            case "tap": Input.touches = new[] { new Touch { phase = TouchPhase.Began } }; break;
            case "wait": break;
            default: return help;
        }
        // The input set above stays the same for every frame of the run and is cleared afterwards,
        // so it does not carry into the next command.
        Run(frames);
        Input.buttons.Clear();
        Input.axes.Clear();
        Input.touches = new Touch[0];
        return Status();
    }

    /// <summary>
    /// Only the last frame's result counts. If a scene loaded on that frame, one extra frame gives
    /// the new scene's scripts their Start, FixedUpdate and Update. A scene loaded earlier in the
    /// run is started by the frames that follow it.
    /// </summary>
    static void Run(int frames)
    {
        bool loaded = false;
        for (int i = 0; i < frames; i++) loaded = PlayerLoop.Frame(step);
        if (loaded) PlayerLoop.Frame(step);
    }

    static GameObject Find(string tag) => GameObject.FindWithTag(tag);

    static string OnOff(bool on) => on ? "on" : "off";

    /// <summary>
    /// MainCamera is built in every scene. In maingame, segments 0, 1 and 2 are reported as red,
    /// blue and green.
    /// </summary>
    static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string status = scene + ": music volume " + Find("MainCamera").GetComponent<AudioSource>().volume;
        if (scene == "intro") {
            status += ", music toggle " + OnOff(Find("MusicToggle").GetComponent<Toggle>().isOn) + ", effects toggle " + OnOff(Find("EffectsToggle").GetComponent<Toggle>().isOn);
        }
        if (scene == "maingame") {
            var segments = GameObject.FindGameObjectsWithTag("Person").Select(p => p.GetComponent<person>().getSegment()).ToList();
            status += $", {Find("Score").GetComponent<TextMeshProUGUI>().text}, time left {Find("GameController").GetComponent<gameState>().timeLeft:0.0} s"
                + $", bar width {Find("timeLeft").GetComponent<RectTransform>().localScale.x:0.00}"
                + $", red {segments.Count(s => s == 0)} blue {segments.Count(s => s == 1)} green {segments.Count(s => s == 2)}"
                + $", Greta at {Find("Player").transform.position}, booster {OnOff(GlobalStorage.BoosterEnabled)}"
                + $", hope emitters {PlayerLoop.objects.Count(o => o.GetComponent<hopeEmitter>() != null)}"
                + $", warning {OnOff(Find("Planet").GetComponent<AudioSource>().isPlaying)}";
        }
        return status;
    }

    /// <summary>
    /// With inScene false the object gets no frames and no tag lookup finds it, which is how
    /// templates for Instantiate are kept.
    /// </summary>
    static GameObject Make(string name, string tag, bool inScene = true) => new GameObject(name, inScene) { tag = tag };

    /// <summary>
    /// A Rigidbody with a non-trigger Collider is moved by the engine's physics and pushed out of
    /// solid colliders that have no Rigidbody.
    /// </summary>
    static void Body(GameObject body, float drag, float radius)
    {
        body.AddComponent<Rigidbody>().drag = drag;
        body.AddComponent<MeshRenderer>();
        body.AddComponent<AudioSource>();
        body.AddComponent<Collider>().radius = radius;
    }

    /// <summary>
    /// Called after the previous scene's objects are cleared, so each scene is rebuilt from
    /// nothing. Names other than intro and maingame get only the camera and the scene manager.
    /// </summary>
    static void Build(string scene)
    {
        var camera = Make("MainCamera", "MainCamera");
        camera.AddComponent<AudioSource>();
        Make("Scenemanager", "Scenemanager").AddComponent<scenemanagement>();
        if (scene == "intro") {
            Make("MusicToggle", "MusicToggle").AddComponent<Toggle>();
            Make("EffectsToggle", "EffectsToggle").AddComponent<Toggle>();
        }
        if (scene != "maingame") return;

        var planet = Make("Planet", "Planet");
        // This is the solid sphere, with no Rigidbody. Bodies of radius 0.2 come to rest at 3 +
        // 0.2 = 3.2 from the origin.
        planet.AddComponent<Collider>().radius = 3;
        planet.AddComponent<AudioSource>();
        // Parenting the camera to the rig at local z −4.5 means that turning the rig swings the
        // camera around the origin at a distance of 4.5.
        camera.transform.parent = Make("CameraRig", "CameraRig").transform;
        camera.transform.localPosition = new Vector3(0, 0, -4.5f);

        // A single out-of-scene template with a trigger reach of radius 2, shared by Greta, the
        // person prefab and movement.
        var emitter = Make("hopeEmitter", "Untagged", false);
        emitter.AddComponent<hopeEmitter>();
        emitter.AddComponent<destroyTimer>();
        var reach = emitter.AddComponent<Collider>();
        reach.radius = 2;
        reach.isTrigger = true;

        var greta = Make("Greta", "Player");
        // Greta starts at the camera's world position, (0, 0, −4.5).
        greta.transform.position = camera.transform.position;
        var herself = greta.AddComponent<person>();
        herself.isGreta = true;
        herself.ability = herself.incentive = herself.hope = 1;
        herself.hopeEmitter = emitter;
        greta.AddComponent<playerController>();
        Body(greta, 2, 0.2f);
        Make("Booster", "Booster").transform.position = new Vector3(0, 4.5f, 0);

        // Instantiate copies components memberwise, so every spawned person shares these Material
        // and AudioClip objects.
        var prefab = Make("Person", "Person", false);
        var person = prefab.AddComponent<person>();
        person.useRandomValues = true;
        person.red = new Material { name = "red" };
        person.blue = new Material { name = "blue" };
        person.green = new Material { name = "green" };
        person.ding = new AudioClip { name = "ding" };
        person.aha = new AudioClip { name = "aha" };
        person.hopeEmitter = emitter;
        prefab.AddComponent<gravity>();
        prefab.AddComponent<lookAtCamera>();
        // The prefab gets drag 1; Greta gets drag 2.
        Body(prefab, 1, 0.2f);

        var game = Make("Game", "GameController");
        var spawn = game.AddComponent<spawnPeople>();
        spawn.spawnCount = 100;
        spawn.spawnDistance = 6;
        spawn.prefab = prefab;
        game.AddComponent<movement>().hopeEmitter = emitter;
        game.AddComponent<gameState>();
        Make("timeLeft", "timeLeft").AddComponent<RectTransform>();
        // The text the score shows before any update.
        Make("Score", "Score").AddComponent<TextMeshProUGUI>().text = "World Hope: 0%";
    }
}
