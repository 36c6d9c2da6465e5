/*
 * Checks the end-of-game screen, score saving and sorting, the touch joystick, the table view and
 * the movie quad through the recorded GUI calls and component fields. EndOfGame fakes a finished
 * run by setting the play time, coins, deaths and ReachedEndOfGame, then steps once so the menu
 * draws. Type feeds typed text for one frame. Stick builds a joystick alone in a fresh world, and
 * Touch replaces all touches with a single one for each step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J23 end-of-game menu and saved scores, J24 joystick, J25 table, J26 movie quad.
public class ScreenTests
{
    /// <summary>
    /// World.Level calls Fresh, which sets a new persistentDataPath, so callers that need one score
    /// folder must set it after this returns.
    /// </summary>
    static Controls EndOfGame(string time, string coins, string deaths)
    {
        Controls c = World.Level("level1");
        c.playTime = time;
        Controls.generalObjectComponent.TempCoins = coins;
        Controls.generalObjectComponent.Deaths = deaths;
        c.ReachedEndOfGame = true;
        Engine.Step();
        return c;
    }

    static void Type(string text)
    {
        Input.inputString = text;
        Engine.Step();
    }

    [Fact]
    public void TheEndMenuShowsTheResultAndSavesItSortedForTheNextRun()
    {
        // One unique folder is used for both runs so that the second save sees the first.
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-scores-" + System.Guid.NewGuid().ToString("N"));
        EndOfGame("00:02:00:00", "700", "4");
        // This is set after EndOfGame because that call resets the path.
        Application.persistentDataPath = folder;
        Assert.NotNull(World.Drawn("Label", "Your Score"));
        Assert.NotNull(World.Drawn("Label", ":  00:02:00:00"));
        Assert.NotNull(World.Drawn("Label", ":  700"));
        Assert.NotNull(World.Drawn("Label", ":  4"));
        Assert.Equal("player", World.Drawn("TextField").text);
        // Six backspaces erase "player". On the next frame the digits are dropped and the doubled
        // space is folded, which leaves "Al ice".
        Type("\b\b\b\b\b\bAl1  ic3e");
        Engine.Step();
        Assert.Equal("Al ice", World.Drawn("TextField").text);
        // The y value 460 is measured from the top; the click hits the save button, closes the
        // menu and loads "score".
        World.Click(330, 460);
        Assert.Equal("score", Application.loadedLevelName);
        Assert.Null(World.Drawn("Label", "Your Score"));

        EndOfGame("00:01:30:00", "300", "1");
        Application.persistentDataPath = folder;
        // The second run empties the name, and the saved list shows that entry stored as "player".
        Type(new string('\b', 6));
        World.Click(330, 460);
        List<PlayerDataManager.PlayerScore> scores = PlayerDataManager.ReadScores();
        // Scores are sorted by time, so the 00:01:30 run with 300 coins comes before the 00:02:00
        // run, whose time and 4 deaths are read back from the file.
        Assert.Equal(new[] { "player", "Al ice" }, scores.Select(s => s.name));
        Assert.Equal(new[] { 300, 700 }, scores.Select(s => s.coins));
        Assert.Equal("00:02:00:00", scores[1].time);
        Assert.Equal(4, scores[1].deaths);
    }

    [Fact]
    public void NamesKeepThirtyLettersAndSpacesWithDoubledSpacesFolded()
    {
        EndOfGame("00:01:00:00", "0", "0");
        // The field keeps 30 characters: "a    b" (6) plus 24 of the 40 x. After 0.04 s the run of
        // spaces folds to one, which leaves 27 characters, and the x's that were cut do not come
        // back.
        Type(new string('\b', 6) + "a    b" + new string('x', 40));
        Assert.Equal("a    b" + new string('x', 24), World.Drawn("TextField").text);
        Engine.Run(0.04f);
        Assert.Equal("a b" + new string('x', 24), World.Drawn("TextField").text);
    }

    [Fact]
    public void ScoresSortByTimeThenMostCoinsThenFewestDeaths()
    {
        var scores = new List<PlayerDataManager.PlayerScore>
        {
            new PlayerDataManager.PlayerScore { name = "a", time = "00:02:00:00", coins = 900, deaths = 0 },
            new PlayerDataManager.PlayerScore { name = "b", time = "00:01:00:00", coins = 100, deaths = 5 },
            new PlayerDataManager.PlayerScore { name = "c", time = "00:01:00:00", coins = 100, deaths = 2 },
            new PlayerDataManager.PlayerScore { name = "d", time = "00:01:00:00", coins = 500, deaths = 9 },
        };
        // Time sorts ascending. The three 00:01 ties go by coins descending, so d with 500 is
        // first, then by deaths ascending, so c with 2 comes before b with 5. A null list gives
        // null.
        Assert.Equal("dcba", string.Concat(PlayerDataManager.SortScores(scores).Select(s => s.name)));
        Assert.Null(PlayerDataManager.SortScores(null));
    }

    static Joystick Stick(OutputForceType type)
    {
        World.Fresh();
        GameObject go = new GameObject("Joystick");
        Joystick stick = go.AddComponent<Joystick>();
        stick.radiusThumbAreaRatio = 0.1f;
        stick.forceOutputType = type;
        // The test reads the area as child 0 and the finger as child 1, so this order matters.
        Scenes.Make("area", go.transform, 0, 0).AddComponent<GUITexture>();
        Scenes.Make("finger", go.transform, 0, 0).AddComponent<GUITexture>();
        Engine.Step();
        return stick;
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
        Engine.Step();
    }

    [Fact]
    public void TheJoystickFadesInAndGivesAngleAndForceAndResetsOnRelease()
    {
        Joystick stick = Stick(OutputForceType.Linear);
        GUITexture area = stick.transform.GetChild(0).GetComponent<GUITexture>();
        GUITexture finger = stick.transform.GetChild(1).GetComponent<GUITexture>();
        // The area starts with alpha 0 and reaches full alpha after 0.5 s of touching.
        Assert.Equal(0, area.color.a);
        Touch(100, 300, TouchPhase.Began);
        // A 40 px push down moves the finger inset y to -40, reads as 180° or π, and gives a
        // linear force of 0.5. So 40 px is half a full push, and 90° points right.
        Touch(100, 260, TouchPhase.Moved);
        Assert.Equal(-40, finger.pixelInset.y, 3);
        Assert.Equal(180, stick.outputAngleDeg, 3);
        Assert.Equal(System.Math.PI, stick.outputAngleRad, 3);
        Assert.Equal(0.5f, stick.outputForce, 3);
        Engine.Run(0.5f);
        Assert.Equal(1, area.color.a);
        // A 299 px drag right clamps the finger at 80 px and the force at 1.
        Touch(399, 300, TouchPhase.Moved);
        Assert.Equal(90, stick.outputAngleDeg, 3);
        Assert.Equal(1, stick.outputForce);
        Assert.Equal(80, finger.pixelInset.x, 3);
        Assert.Equal(0, finger.pixelInset.y, 3);
        // Within 0.5 s after release the force and angle drop to 0, the area fades below 0.3 alpha
        // and the finger moves back under 10 px.
        Input.touches.Clear();
        Engine.Run(0.5f);
        Assert.Equal(0, stick.outputForce);
        Assert.Equal(0, stick.outputAngleDeg);
        Assert.True(area.color.a < 0.3f);
        Assert.True(finger.pixelInset.x < 10);
    }

    [Theory]
    [InlineData(OutputForceType.Cubic, 0.25f)]
    [InlineData(OutputForceType.Exponential, 0.37754f)]
    public void CubicAndExponentialForces(OutputForceType type, float force)
    {
        // This is the same 40 px push that gives 0.5 with the linear type; the curves map it to
        // the listed values.
        Joystick stick = Stick(type);
        Touch(100, 300, TouchPhase.Began);
        Touch(140, 300, TouchPhase.Moved);
        Assert.Equal(force, stick.outputForce, 3);
    }

    [Fact]
    public void TheTableDrawsItsBoxAndARowOfHundredLabels()
    {
        World.Fresh();
        new GameObject("table").AddComponent<TableViewer>();
        Engine.Step();
        // The table draws a 500x500 box at (10,10) titled "My Table" and 100 "Hello" layout
        // labels, each 100 wide.
        Assert.Equal(new Rect(10, 10, 500, 500), World.Drawn("Box", "My Table").rect);
        Assert.Equal(100, GUI.drawn.Count(c => c.kind == "LayoutLabel" && c.text == "Hello" && c.rect.width == 100));
    }

    [Fact]
    public void TheMovieQuadTakesTheCameraAspectAndPlaysItsMovieAndSound()
    {
        World.Fresh();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject quad = new GameObject("movie");
        var movie = new MovieTexture { name = "end" };
        quad.AddComponent<Renderer>().material.mainTexture = movie;
        quad.AddComponent<AudioSource>();
        MP4 mp4 = quad.AddComponent<MP4>();
        Engine.Step();
        // The x scale takes the camera's 800/600 aspect; Play starts the material's movie and
        // PlaySound starts the quad's AudioSource.
        Assert.Equal(800f / 600f, quad.transform.localScale.x, 4);
        mp4.Play();
        Assert.True(movie.isPlaying);
        mp4.PlaySound();
        Assert.True(quad.GetComponent<AudioSource>().isPlaying);
    }
}
