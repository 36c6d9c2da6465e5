/*
 * The scenes the game starts in, built as the editor would: the real scripts on plain objects,
 * their fields set, blank art. "main": the general object, the menu and its blocks; "level1": the
 * player, ground, coins, a mushroom block, an enemy, the level2 entrance and the dimension logo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Layer numbers are looked up by name on every read. The masks below shift 1 by them to get a
    /// single-layer bit: if Ground were 8, 1 &lt;&lt; Ground would be 256.
    /// </summary>
    public static int Ground { get { return LayerMask.NameToLayer("ground"); } }
    public static int Wall { get { return LayerMask.NameToLayer("wall"); } }
    public static int PlayerLayer { get { return LayerMask.NameToLayer("player"); } }
    /// <summary>
    /// Keeps the first values of Configuration's string fields, taken once. A later PointAt
    /// therefore rewrites from those originals rather than from URLs an earlier call already
    /// rewrote.
    /// </summary>
    static Dictionary<FieldInfo, string> configuration;

    /// <summary>
    /// The scenes are kept as builders by name, and Engine.LoadScene calls the one it finds. This
    /// must run before the first Application.LoadLevel, or that scene loads empty.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["main"] = MainScene;
        Engine.scenes["level1"] = Level1Scene;
    }

    // Points the game's server URLs and the picture URL at a server on this machine, before
    // Configuration's Start encodes them.
    public static void PointAt(string baseUrl)
    {
        // The dictionary is built only on the first call.
        if (configuration == null)
            configuration = typeof(Configuration).GetFields().Where(f => f.FieldType == typeof(string)).ToDictionary(f => f, f => (string)f.GetValue(null));
        // The domain is read from the snapshot. A field starting with it keeps only its tail after
        // the new base: with a domain D, D + "/create" becomes baseUrl + "/create". DOMAIN_NAME
        // itself becomes exactly baseUrl, and values not starting with D stay as they were.
        string domain = configuration[typeof(Configuration).GetField("DOMAIN_NAME")];
        foreach (var field in configuration)
            field.Key.SetValue(null, field.Value.StartsWith(domain) ? baseUrl + field.Value.Substring(domain.Length) : field.Value);
        Configuration.FACEBOOK_GRAPH_URL = baseUrl + "/";
    }

    /// <summary>
    /// Position is set after parenting, so x and y are world coordinates. Callers add their own
    /// offsets to a parent's x and y, as Player does.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x, float y)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A solid box unless trigger is passed.
    /// </summary>
    public static Collider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The clip starts at its parent's position and stays inactive unless asked otherwise.
    /// </summary>
    public static GameObject Clip(string name, Transform parent, bool active = false)
    {
        GameObject clip = Make(name, parent, parent.position.x, parent.position.y);
        clip.AddComponent<MovieClipBehaviour>();
        clip.SetActive(active);
        return clip;
    }

    /// <summary>
    /// The art and sounds carry only a name; a texture is a 1×1 image.
    /// </summary>
    static GUIStyle Style(string name) { return new GUIStyle { name = name }; }
    static AudioClip Sound(string name) { return new AudioClip { name = name }; }
    static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

    /// <summary>
    /// Program finds this object by the name GeneralObject to hand it the profile, so the name must
    /// stay. Only MainScene builds one, so any later scene has it only if it lasts from main.
    /// </summary>
    public static GameObject General()
    {
        var general = new GameObject("GeneralObject");
        general.AddComponent<GeneralObject>();
        general.AddComponent<Timer>();
        general.AddComponent<Styles>().skin = new GUISkin { customStyles = new[] { Style("ScoresButtonStyle") } };
        Fonts fonts = general.AddComponent<Fonts>();
        // All four font fields share one Font.
        fonts.anitAsemiFont = fonts.airStrikeFont = fonts.ahronbdFont = fonts.oCRAStd = new Font();
        general.AddComponent<LoadSceneAsync>();
        return general;
    }

    /// <summary>
    /// Scripts added here get Awake and Start at the next Engine.Step, not during the build. That
    /// is why calling PointAt before LoadLevel("main") is early enough.
    /// </summary>
    static void MainScene()
    {
        GameObject general = General();
        general.AddComponent<Configuration>();
        general.AddComponent<CallingWebService>();
        FaceBookHandler handler = general.AddComponent<FaceBookHandler>();
        general.AddComponent<WebCommunication>();

        Transform root = new GameObject("main-Root").transform;
        // The camera is tagged so that Camera.main on the next line finds it. A z of -10 puts it
        // in front of the objects at z 0.
        Make("Main Camera", root, 0, 0).AddComponent<Camera>().tag = "MainCamera";
        Camera.main.transform.position = new Vector3(0, 0, -10);
        GameObject controls = Make("controls", root, 0, 0);
        handler.controls = controls;
        handler.guiSkin = new GUISkin { customStyles = new[] { Style("TryAgainButtonStyle") } };
        // These rects are fractions of the screen, the form getRelativeScreenRect turns into
        // pixels. On an 800×600 screen this one becomes x 320, y 360, w 160, h 60.
        handler.loginButtonRect = new Rect(0.4f, 0.6f, 0.2f, 0.1f);
        handler.errorMessageRect = new Rect(0.3f, 0.4f, 0.4f, 0.1f);
        handler.loadingRect = new Rect(0.45f, 0.45f, 0.1f, 0.1f);

        GameObject main = Make("Main", root, 0, 0);
        main.AddComponent<AudioSource>().clip = Sound("Music");
        MainMenu menu = main.AddComponent<MainMenu>();
        // Six sprites, named button-0 to button-5.
        menu.buttons = Enumerable.Range(0, 6).Select(i => new Sprite { name = "button-" + i }).ToArray();
        menu.controls = controls;
        string[] blocks = { "start block", "score block", "fb block" };
        for (int i = 0; i < 3; i++)
        {
            // The blocks sit at y 1, -1 and -3 (1 - 2i). Each is 1.5 high and 2 apart from the
            // next, so there is a 0.5 gap between them. They get a 3D Collider, not Collider2D.
            GameObject block = Make(blocks[i], root, 0, 1 - 2 * i);
            block.AddComponent<SpriteRenderer>();
            block.AddComponent<Collider>().size = new Vector3(4, 1.5f, 1);
        }
    }

    static void Level1Scene()
    {
        // Level builds the shared parts and returns the player; the level root is the player's
        // parent.
        GameObject player = Level("level1");
        Transform root = player.transform.parent;
        Controls controls = player.GetComponent<Controls>();

        // Three coins at x 3, 4 and 5, just right of the player's start at x 0.
        for (int i = 0; i < 3; i++) Coin(root, "coin", 3 + i, 0.3f);
        MashromBlock(root, 8, 2.3f);
        // The enemy gets an xspeed of -1.8.
        Enemy(root, 22, 0.3f, -1.8f);

        GameObject pipe = Make("pipe", root, 40, 0.5f);
        // The pipe is on the ground layer, the one the player's background mask holds.
        Box(pipe, 2, 2).gameObject.layer = Ground;
        // The entrance is a trigger at x 40, 1.1 above the pipe's centre.
        Box(Make("level2-enter-point", root, 40, 1.6f), 1.5f, 0.3f, true);
        // This replaces the empty array Player set.
        controls.Level1TriggerOnWordEnd = new[] { pipe };
        // The dimension logo is built as a coin, at x 60, short of the right wall at 70.
        Coin(root, "dimension-logo", 60, 0.3f).isDimensionLogo = true;
    }

    // What every level holds: its root, the music, ground and walls, the player, the joystick
    // and the following camera.
    public static GameObject Level(string sceneName)
    {
        // The root is named after the scene, as "level1-Root".
        Transform root = new GameObject(sceneName + "-Root").transform;
        Make("Main", root, 0, 0).AddComponent<AudioSource>().clip = Sound("Music");
        // The ground is 120 wide around x 50, covering both walls at x -3 and x 70.
        Box(Make("ground", root, 50, -1), 120, 1).gameObject.layer = Ground;
        Box(Make("wall", root, -3, 2), 1, 8).gameObject.layer = Wall;
        Box(Make("wall", root, 70, 2), 1, 8).gameObject.layer = Wall;
        GameObject player = Player(root, sceneName, 0, 1);
        Controls controls = player.GetComponent<Controls>();

        GameObject container = Make("JoystickContainer", root, 0, 0);
        controls.joystickContainer = container;
        // The joystick and button positions are small fractions (0.1 to 0.9), not world units like
        // the level's.
        GameObject stick = Make("Joystick", container.transform, 0.2f, 0.2f);
        stick.AddComponent<Joystick>().radiusThumbAreaRatio = 0.1f;
        Make("thumb-area", stick.transform, 0.2f, 0.2f).AddComponent<GUITexture>();
        Make("thumb-finger", stick.transform, 0.2f, 0.2f).AddComponent<GUITexture>();
        controls.joystick = stick;
        controls.hitButton = Make("hit-button", container.transform, 0.8f, 0.1f);
        // Both buttons get an 80 by 80 pixel inset.
        controls.hitButton.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 80, 80);
        controls.jumpButton = Make("jump-button", container.transform, 0.9f, 0.1f);
        controls.jumpButton.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 80, 80);

        GameObject cam = Make("Main Camera", root, 3, 1);
        cam.tag = "MainCamera";
        // The camera starts 3 to the right of the player's start, at z -10.
        cam.transform.position = new Vector3(3, 1, -10);
        cam.AddComponent<Camera>();
        SmoothFollow follow = cam.AddComponent<SmoothFollow>();
        follow.followMethod = SmoothFollow.FollowMethod.FIXEDUPDATE;
        // Matches the x of the right wall.
        follow.maxxlimit = 70;
        return player;
    }

    public static GameObject Player(Transform root, string sceneName, float x, float y)
    {
        GameObject player = Make("Player", root, x, y);
        // Program.Print finds the player by its name "Player".
        player.tag = "Player";
        // This is the layer whose bit Mashrom's player mask holds.
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 1.6f);
        player.AddComponent<AudioSource>();
        Controls controls = player.AddComponent<Controls>();
        // Idl starts with isRunning set.
        player.AddComponent<Idl>().isRunning = true;
        LevelPlayMenu hud = player.AddComponent<LevelPlayMenu>();
        ReachedEndOfGameMenu end = player.AddComponent<ReachedEndOfGameMenu>();
        // Every HUD and end-menu rect is a screen fraction: menuButtonRect at 0.9, 0.02 sits near
        // the top right.
        end.scoresButtonRect = new Rect(0.4f, 0.75f, 0.2f, 0.08f);
        end.menuTopLabelRect = new Rect(0.4f, 0.15f, 0.3f, 0.1f);
        end.menuTexture = Blank("end-menu");
        hud.menuButtonRect = new Rect(0.9f, 0.02f, 0.08f, 0.08f);
        hud.soundIconRect = new Rect(0.3f, 0.3f, 0.1f, 0.1f);
        hud.homeButtonRect = new Rect(0.45f, 0.3f, 0.1f, 0.1f);
        hud.aboutUsIconRect = new Rect(0.6f, 0.3f, 0.1f, 0.1f);
        hud.aboutGameIconRect = new Rect(0.3f, 0.5f, 0.1f, 0.1f);
        hud.backIconRect = new Rect(0.45f, 0.5f, 0.1f, 0.1f);
        hud.reloadGameIconRect = new Rect(0.6f, 0.5f, 0.1f, 0.1f);
        hud.clockLabelRect = new Rect(0.05f, 0.02f, 0.2f, 0.05f);
        hud.deathsLabelRect = new Rect(0.3f, 0.02f, 0.1f, 0.05f);
        hud.coinsLabelRect = new Rect(0.45f, 0.02f, 0.1f, 0.05f);
        hud.levelNameRect = new Rect(0.6f, 0.02f, 0.2f, 0.05f);
        hud.clockRedRect = new Rect(0.01f, 0.01f, 0.25f, 0.07f);
        hud.coinsRedRect = new Rect(0.26f, 0.01f, 0.3f, 0.07f);
        hud.clockIconRect = new Rect(0.015f, 0.02f, 0.03f, 0.05f);
        hud.deathsIconRect = new Rect(0.265f, 0.02f, 0.03f, 0.05f);
        hud.coinsIconRect = new Rect(0.415f, 0.02f, 0.03f, 0.05f);
        hud.whiteBackgroundRect = new Rect(0.25f, 0.25f, 0.5f, 0.4f);
        hud.centeredButtonRect = new Rect(0.47f, 0.41f, 0.06f, 0.08f);
        hud.redRectIcon = Blank("red-rect");
        hud.roundedRedRectIcon = Blank("rounded-red-rect");
        hud.clockIcon = Blank("clock");
        hud.deadIcon = Blank("dead");
        hud.coinIcon = Blank("coin");
        hud.whiteBackground = Blank("white-background");

        controls.sceneName = sceneName;
        controls.levelName = sceneName;
        // The mask holds only the ground layer, which the ground, the pipe and the mushroom block
        // are on.
        controls.background = 1 << Ground;
        // No object in these scenes is on the movingplatform layer.
        controls.movingPlatformLayer = 1 << LayerMask.NameToLayer("movingplatform");
        controls.jumpClip = Sound("Jump");
        controls.dieClip = Sound("Die");
        controls.kickClip = Sound("Kick");
        controls.danceClip = Sound("Dance");
        controls.music = Sound("Music");
        // Empty arrays, not null; Level1Scene replaces the second one.
        controls.turnOnColliders = new GameObject[0];
        controls.Level1TriggerOnWordEnd = new GameObject[0];
        // Children get world positions worked out from the player's x and y. The ground point lies
        // 0.85 below the centre, just past half the body's 1.6 height: for a player at y 1 it is
        // at 0.15.
        controls.groundPoint = Make("ground-point", player.transform, x, y - 0.85f).transform;
        // The hit area is a trigger one body width (0.8) to the right.
        controls.hitArea = Make("hit-area", player.transform, x + 0.8f, y);
        controls.hitArea.AddComponent<HitArea>();
        controls.hitArea.AddComponent<Animator>();
        Box(controls.hitArea, 0.8f, 1, true);
        GameObject top = Make("top-point", player.transform, x, y + 0.9f);
        // The top point is 0.9 above the centre, with a link back to the player.
        top.AddComponent<PlayerTopPoint>().player = player;
        top.AddComponent<AudioSource>();
        Box(top, 0.4f, 0.4f, true);

        controls.movieClipsObject = Make("clips", player.transform, x, y);
        Transform clips = controls.movieClipsObject.transform;
        // Five clips for each side and size, twenty in all, plus the dance clip. All start
        // inactive under the clips object.
        controls.rMovieClips = Enumerable.Range(0, 5).Select(i => Clip("r-big-" + i, clips)).ToArray();
        controls.lMovieClips = Enumerable.Range(0, 5).Select(i => Clip("l-big-" + i, clips)).ToArray();
        controls.rSmallMovieClips = Enumerable.Range(0, 5).Select(i => Clip("r-small-" + i, clips)).ToArray();
        controls.lSmallMovieClips = Enumerable.Range(0, 5).Select(i => Clip("l-small-" + i, clips)).ToArray();
        controls.fdanceClip = Clip("dance", clips);
        return player;
    }

    /// <summary>
    /// Returns the Coin so that the caller can set fields such as isDimensionLogo.
    /// </summary>
    public static Coin Coin(Transform root, string name, float x, float y)
    {
        GameObject go = Make(name, root, x, y);
        Box(go, 0.5f, 0.5f, true);
        go.AddComponent<AudioSource>();
        go.AddComponent<SpriteRenderer>();
        Coin coin = go.AddComponent<Coin>();
        coin.coinClip = Sound("Coin");
        coin.mirrorClip = Sound("Mirror");
        // The coin's own clip is a child, inactive.
        coin.child = Clip("coin-clip", go.transform);
        return coin;
    }

    /// <summary>
    /// The block is tagged "mashrom-block" and is on the ground layer, so it is solid like the
    /// ground.
    /// </summary>
    public static GameObject MashromBlock(Transform root, float x, float y)
    {
        GameObject block = Make("mashrom-block", root, x, y);
        block.tag = "mashrom-block";
        block.layer = Ground;
        block.AddComponent<SpriteRenderer>();
        Box(block, 1, 1);
        // The empty-block child starts inactive.
        Make("empty-block", block.transform, x, y).SetActive(false);
        // The mushroom starts 0.2 above the block and inactive, with a body and a 0.8 box.
        GameObject mashrom = Make("mashrom", block.transform, x, y + 0.2f);
        mashrom.AddComponent<Rigidbody2D>();
        Box(mashrom, 0.8f, 0.8f);
        mashrom.AddComponent<AudioSource>();
        mashrom.AddComponent<SpriteRenderer>();
        Mashrom m = mashrom.AddComponent<Mashrom>();
        // Its side points are 0.45 either side and its bottom point 0.45 below its own centre.
        m.rightPoint = Make("right", mashrom.transform, x + 0.45f, y + 0.2f).transform;
        m.leftPoint = Make("left", mashrom.transform, x - 0.45f, y + 0.2f).transform;
        m.BottomPoint = Make("bottom", mashrom.transform, x, y - 0.25f).transform;
        // Separate single-layer masks for walls, ground and the player.
        m.fliplayer = 1 << Wall;
        m.ground = 1 << Ground;
        m.player = 1 << PlayerLayer;
        mashrom.SetActive(false);
        return block;
    }

    public static E1 Enemy(Transform root, float x, float y, float speed)
    {
        GameObject enemy = Make("enemy-e1", root, x, y);
        // Tagged "enemy"; its side points are 0.5 either side and its mask holds the wall layer.
        enemy.tag = "enemy";
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, 0.8f, 0.8f);
        E1 e1 = enemy.AddComponent<E1>();
        e1.xspeed = speed;
        e1.rightPoint = Make("right", enemy.transform, x + 0.5f, y).transform;
        e1.leftPoint = Make("left", enemy.transform, x - 0.5f, y).transform;
        e1.layer = 1 << Wall;
        return e1;
    }
}
