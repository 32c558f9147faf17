using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

/// <summary>
/// The host's part, as the engine would do it: builds the level's scene in code, with blank
/// placeholders for the art, and runs it frame by frame.
///
///   spikes     start  music  checkpoint   wall (3 high, grab its top edge)    exit
///   -6..-4     0      3      6            10..16                              20..21
///   ===================== floor, top at y 0, from -20 to 40 =====================
/// </summary>
public static class Level
{
    /// <summary>
    /// One frame is 0.02 s with exactly one physics step, so 50 frames make a second: the tests' 20
    /// frames are 0.4 s.
    /// </summary>
    public const float FrameTime = 0.02f;

    // The parts that the program shows and the tests look at.
    public static GameObject player;
    public static GameObject camera;
    public static GameObject spawnpoint;
    public static GameObject musicPlayer;
    public static GameObject pauseScreen;
    public static GameObject sprite;
    public static Light[] lights;
    public static int frames;

    public static void Build()
    {
        // Inactive objects are included, so a second Build in one test starts from an empty world.
        // Time scale and listener volume are reset because a pause leaves both at 0.
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>(true))
        {
            Object.Destroy(gameObject);
        }
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Input.axes.Clear();
        Input.keys.Clear();
        SceneManager.LoadScene(0);
        frames = 0;

        GameObject grid = Make("Grid", 0, 0);
        grid.AddComponent<Grid>();
        // Centre 10 and width 60 span -20 to 40; centre -0.5 and height 1 put its top at 0.
        Box(Make("Floor", 10, -0.5f), 60, 1, false);
        // Spans x 10 to 16 and y 0 to 3, so the corner (10, 3) is the edge the player grabs.
        Box(Make("Wall", 13, 1.5f), 6, 3, false);
        Box(Make("Spikes", -5, 0.15f), 2, 0.3f, false).tag = "Death";

        camera = Make("Main Camera", 0, 0);
        PlayerCameraController follow = camera.AddComponent<PlayerCameraController>();
        camera.AddComponent<PlayableDirector>();
        MainCameraController fades = camera.AddComponent<MainCameraController>();
        fades.FadeFromBlack = new TimelineAsset { name = "FadeFromBlack" };
        fades.FadeToBlack = new TimelineAsset { name = "FadeToBlack" };
        Box(Make("Level exit", 20.5f, 0.15f), 1, 0.3f, false).AddComponent<SceneLoader>().mainCamera = fades;

        spawnpoint = Make("Spawnpoint", 0, 0);
        Spawnpoint_Controller spawn = spawnpoint.AddComponent<Spawnpoint_Controller>();
        spawn.checkpointParticles = Particles("checkpoint particles", spawnpoint);
        spawnpoint.AddComponent<AudioSource>().clip = Clip("checkpoint chime");
        GameObject checkpoint = Box(Make("Checkpoint", 6, 1), 0.5f, 1.6f, true);
        checkpoint.tag = "Respawn";
        checkpoint.AddComponent<Rigidbody2D>();

        // Centre y 1 with a 2-high box puts the feet on the floor top at 0.
        player = Make("Player", 0, 1);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 2, false);
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        CharacterController controller = player.AddComponent<CharacterController>();
        // The jump clip is named after the controller's own field, so that the two always match.
        string jumpClipName = (string)typeof(CharacterController).GetField("jumpAnimationName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = jumpClipName, frameRate = 12, length = 0.5f } } };
        controller.jumpSound = Clip("jump");
        controller.landSound = Clip("land");
        controller.ledgeGrabSound = Clip("ledge grab");
        controller.deathSound = Clip("death");
        controller.deathEffect = Particles("death effect", player);
        controller.frontLeftDustEffect = Particles("front left dust", player);
        controller.frontRightDustEffect = Particles("front right dust", player);
        controller.backLeftDustEffect = Particles("back left dust", player);
        controller.backRightDustEffect = Particles("back right dust", player);
        controller.jumpBackRightDustEffect = Particles("jump back right dust", player);
        controller.jumpBackLeftDustEffect = Particles("jump back left dust", player);
        controller.landDustEffect = Particles("land dust", player);
        controller.ledgeGrabEffect = Particles("ledge grab effect", player);
        controller.grid = grid.GetComponent<Grid>();
        controller.spawnpointController = spawn;
        controller.playerCamera = follow;
        follow.player = player;
        // The detectors stand just outside the body; the front and back ones pass over low spikes.
        Detector<GroundDetector>(controller, "ground detector", 0, -0.95f, 0.5f, 0.2f);
        // Spans x 0.4 to 0.7, beside the body's 0.4 half width, and y -0.2 to 0.9 from the centre:
        // its bottom is 0.8 above the feet, clear of the 0.3-high spikes.
        controller.frontWallDetector = Detector<FrontWallDetector>(controller, "front wall detector", 0.55f, 0.35f, 0.3f, 1.1f);
        controller.backWallDetector = Detector<BackWallDetector>(controller, "back wall detector", -0.55f, 0.35f, 0.3f, 1.1f);
        // Spans y 0.9 to 1.1 around the head at 1, as the ground detector spans the feet at -1.
        controller.ceilingDetector = Detector<CeilingDetector>(controller, "ceiling detector", 0, 1, 0.5f, 0.2f);
        // With the edge held, this point lies on the wall corner (10, 3), so the body's centre is
        // at (9.55, 2.1) while facing right.
        controller.ledgeGrabPoint = Make("ledge grab point", 0.45f, 0.9f, player);
        controller.ledgeGrabDetector = Make("ledge grab detector", 0.3f, 0.6f, player);

        musicPlayer = Make("Music Player", 0, 0);
        musicPlayer.tag = "Music";
        musicPlayer.AddComponent<AudioSource>();
        musicPlayer.AddComponent<MusicPlayerController>();
        Make("Level music", 0, 0).AddComponent<MusicPlayerSourceController>().musicClip = Clip("level theme");
        // A trigger over x 2.5 to 3.5, on the walk from the start.
        MusicPlayerSourceController zoneMusic = Box(Make("Music zone", 3, 1.5f), 1, 2.4f, true).AddComponent<MusicPlayerSourceController>();
        zoneMusic.musicClip = Clip("meadow theme");
        zoneMusic.volume = 0.6f;
        zoneMusic.CollisionTrigger = true;

        pauseScreen = Make("Pause Screen", 0, 0);
        pauseScreen.tag = "Pause";
        GameObject game = Make("Game", 0, 0);
        game.AddComponent<EndGame>();
        LightModifier lightModifier = game.AddComponent<LightModifier>();
        lights = new Light[5];
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i] = Make("Light " + (i + 1), 0, 0).AddComponent<Light>();
        }
        lightModifier.light1 = lights[0];
        lightModifier.light2 = lights[1];
        lightModifier.light3 = lights[2];
        lightModifier.light4 = lights[3];
        lightModifier.light5 = lights[4];
        sprite = Make("Title sprite", 0, 4);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<SpriteFadeIn>();

        // Awake and Start go out only once every object and reference above is set, and every
        // Awake ends before any Start, so no script sees a half-built level.
        Send("Awake");
        Send("Start");
    }

    /// <summary>One frame: the physics step while time runs, then Update, as the engine calls them.</summary>
    public static void Frame()
    {
        Time.unscaledDeltaTime = FrameTime;
        // When paused, the time scale is 0: deltaTime is 0 and the physics step is skipped, but
        // Update still runs with a real 0.02 s, so the pause key is still read.
        Time.deltaTime = FrameTime * Time.timeScale;
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
        }
        Send("Update");
        frames++;
    }

    private static void Send(string message)
    {
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
        {
            gameObject.SendMessage(message);
        }
    }

    private static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y);
        return gameObject;
    }

    private static GameObject Box(GameObject gameObject, float width, float height, bool trigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return gameObject;
    }

    private static T Detector<T>(CharacterController player, string name, float x, float y, float width, float height) where T : SolidDetector, new()
    {
        T detector = Box(Make(name, x, y, player.gameObject), width, height, true).AddComponent<T>();
        detector.player = player;
        return detector;
    }

    private static ParticleSystem Particles(string name, GameObject parent)
    {
        return Make(name, 0, 0, parent).AddComponent<ParticleSystem>();
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
