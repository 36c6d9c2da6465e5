/*
 * Exercises the intro timer, the main menu's three blocks under pointer and touch, and the level's
 * HUD and pause menu. Pointer positions are given from the top-left and turned into Unity's
 * bottom-left mouse coordinates by Move, while clicks and key holds go through World. Results are
 * read back from sprite names, drawn labels, logged lines and Application.loadedLevelName.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J1 intro, J4 main menu, J22 HUD and pause menu.
public class MenuTests
{
    /// <summary>
    /// Loads main and lets one step build it, then enables the menu and steps again so the enabled
    /// menu runs once before the test moves the pointer.
    /// </summary>
    static MainMenu MainMenu()
    {
        World.Fresh();
        Application.LoadLevel("main");
        Engine.Step();
        MainMenu menu = GameObject.Find("Main").GetComponent<MainMenu>();
        menu.enabled = true;
        Engine.Step();
        return menu;
    }

    static string[] Sprites()
    {
        // Sprite names of the start, score and facebook blocks, in that order. button-0, 1 and 2
        // are idle; button-3, 4 and 5 are lit.
        return new[] { "start block", "score block", "fb block" }.Select(b => GameObject.Find(b).GetComponent<SpriteRenderer>().sprite.name).ToArray();
    }

    static void Move(float x, float y)
    {
        // Flips y for the bottom-left origin: on the default 600-pixel-high screen, y 240 from the
        // top becomes 360.
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Engine.Step();
    }

    [Fact]
    public void IntroLoadsMainAfterFourSeconds()
    {
        World.Fresh();
        new GameObject("intro").AddComponent<Intro>();
        // The switch to main comes between 3.9 and 4.1 s.
        Engine.Run(3.9f);
        Assert.NotEqual("main", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("main", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("start block"));
    }

    [Fact]
    public void BlocksLightUnderThePointerAndClicksStartScoreAndFacebook()
    {
        MainMenu();
        Move(400, 240);
        Assert.Equal(new[] { "button-3", "button-1", "button-2" }, Sprites());
        Move(400, 360);
        Assert.Equal(new[] { "button-0", "button-4", "button-2" }, Sprites());
        Move(400, 480);
        Assert.Equal(new[] { "button-0", "button-1", "button-5" }, Sprites());
        // Clicking the lit facebook block opens the page URL. Moving off all blocks sets each back
        // to idle, and Escape quits.
        World.Click(400, 480);
        Assert.True(World.Logged("OpenURL " + Configuration.DIMENSIONS_FACEBOOK_PAGE_URL));
        Move(50, 50);
        Assert.Equal(new[] { "button-0", "button-1", "button-2" }, Sprites());
        World.Hold(KeyCode.Escape, 0.02f);
        Assert.True(World.Logged("Quit"));
        // A click on the score block loads the score scene. A fresh menu then starts level1 from
        // the start block, which replaces the menu with the player.
        World.Click(400, 360);
        Assert.Equal("score", Application.loadedLevelName);

        MainMenu();
        World.Click(400, 240);
        Assert.Equal("level1", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Null(GameObject.Find("start block"));
    }

    [Fact]
    public void OnAPhoneTheEndOfTheFirstTouchClicks()
    {
        World.Fresh();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Application.LoadLevel("main");
        Engine.Step();
        GameObject.Find("Main").GetComponent<MainMenu>().enabled = true;
        Engine.Step();
        // Touch positions are already bottom-up, so y 120 is the same spot as Move's 480, the
        // facebook block. Began only lights it; Ended opens the page.
        Input.touches.Add(new Touch { position = new Vector2(400, 120), phase = TouchPhase.Began });
        Engine.Step();
        Assert.Equal("button-5", Sprites()[2]);
        Assert.False(World.Logged("OpenURL"));
        Input.touches[0] = new Touch { position = new Vector2(400, 120), phase = TouchPhase.Ended };
        Engine.Step();
        Assert.True(World.Logged("OpenURL " + Configuration.DIMENSIONS_FACEBOOK_PAGE_URL));
    }

    [Fact]
    public void TheMenuWaitsForItsControls()
    {
        World.Fresh();
        Application.LoadLevel("main");
        // Clearing controls before the first step leaves the menu waiting. Even after it is
        // enabled and the pointer moves twice, the start block gets no sprite.
        GameObject.Find("Main").GetComponent<MainMenu>().controls = null;
        Engine.Step();
        GameObject.Find("Main").GetComponent<MainMenu>().enabled = true;
        Move(400, 240);
        Move(400, 240);
        Assert.Null(GameObject.Find("start block").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheHudShowsTimeDeathsCoinsAndLevelAndTheRoundMenuPausesAndActs()
    {
        Controls c = World.Level("level1");
        Controls.generalObjectComponent.TempCoins = "300";
        Engine.Step();
        // The unstyled label is the play-time clock. The others checked are x0, x300 for the 300
        // temp coins, and the level name.
        Assert.Equal("00:00:02:06", World.Drawn("Label", style: "").text);
        Assert.NotNull(World.Drawn("Label", "x0"));
        Assert.NotNull(World.Drawn("Label", "x300"));
        Assert.NotNull(World.Drawn("Label", "level1"));

        // The round button at (730, 20) opens the menu, sets timeScale to 0 and hides the HUD
        // labels. Later clicks mute the music, open the facebook and community pages, and resume
        // at (370, 310).
        World.Click(730, 20);
        Assert.True(LevelPlayMenu.showMenu);
        Assert.Equal(0, Time.timeScale);
        Assert.Null(World.Drawn("Label", "x300"));
        AudioSource music = GameObject.Find("Main").GetComponent<AudioSource>();
        World.Click(250, 190);
        Assert.True(music.mute);
        World.Click(490, 190);
        Assert.True(World.Logged("OpenURL " + Configuration.DIMENSIONS_FACEBOOK_PAGE_URL));
        World.Click(250, 310);
        Assert.True(World.Logged("OpenURL " + Configuration.SUPERKAN_COMMUNITY));
        World.Click(370, 310);
        Assert.False(LevelPlayMenu.showMenu);
        Assert.Equal(1, Time.timeScale);

        // Escape also pauses. The button at (490, 310) restarts the level, replacing the Controls
        // with a new Player and putting timeScale back to 1.
        World.Hold(KeyCode.Escape, 0.02f);
        Assert.Equal(0, Time.timeScale);
        World.Click(490, 310);
        Assert.Equal(1, Time.timeScale);
        Assert.True(c == null);
        Assert.NotNull(GameObject.Find("Player"));

        LevelPlayMenu.showMenu = true;
        Controls.generalObjectComponent.Deaths = "2";
        // The button at (370, 190) returns to main, resetting deaths to 0 and closing the menu.
        World.Click(370, 190);
        Assert.Equal("main", Application.loadedLevelName);
        Assert.Equal("0", Controls.generalObjectComponent.Deaths);
        Assert.False(LevelPlayMenu.showMenu);
    }

    [Fact]
    public void ADeadPlayerGetsTryAgainWhichReloadsTheLevel()
    {
        Controls c = World.Level("level1");
        Scenes.Enemy(c.transform.parent, 2, 0.3f, -1.8f);
        World.StepUntil(() => c.IsDead, 2);
        Engine.Step();
        // One step after the death, the try-again button at (330, 290) reloads the level with a
        // live player.
        World.Click(330, 290);
        Assert.True(c == null);
        Assert.False(GameObject.Find("Player").GetComponent<Controls>().IsDead);
    }
}
