/*
 * Checks the persistent general object: a duplicate destroys itself on a scene load, Reset clears
 * deaths and total coins, and the play-time clock counts. It also checks the scene loader's
 * destroy-then-additive load and its guard against a second load while busy.
 */
using UnityEngine;
using Xunit;

// J2 scene change, J3 the single general object, J21 play time.
public class CoreTests
{
    /// <summary>
    /// Builds the general object with GeneralObject, Timer and LoadSceneAsync on one GameObject
    /// named GeneralObject, the name the loader test later finds it by.
    /// </summary>
    static GameObject General()
    {
        var go = new GameObject("GeneralObject");
        go.AddComponent<GeneralObject>();
        go.AddComponent<Timer>();
        go.AddComponent<LoadSceneAsync>();
        return go;
    }

    [Fact]
    public void GeneralObjectSurvivesLoadsAndASecondOneDestroysItself()
    {
        World.Fresh();
        GameObject first = General();
        Engine.Step();
        GeneralObject general = first.GetComponent<GeneralObject>();
        general.Deaths = "3";
        general.TotalCoins = "700";
        general.TempCoins = "800";
        GameObject second = null;
        // The level1 builder makes a second general object. After the load step it is expected to
        // have destroyed itself, leaving the first as the shared instance with its values kept.
        Engine.scenes["level1"] = () => second = General();
        Application.LoadLevel("level1");
        Engine.Step();

        Assert.True(first != null);
        Assert.True(second == null);
        Assert.Same(general, GeneralObject.generalInstance);
        Assert.Equal("3", general.Deaths);
        Engine.Run(1);
        // Reset zeroes Deaths and TotalCoins but leaves TempCoins at 800 and stops the timer. The
        // clock text only goes back to zero on the next step.
        general.Reset();
        Assert.Equal("0", general.Deaths);
        Assert.Equal("0", general.TotalCoins);
        Assert.Equal("800", general.TempCoins);
        Assert.False(first.GetComponent<Timer>().isRunning);
        Engine.Step();
        Assert.Equal("00:00:00:00", first.GetComponent<Timer>().CTime);
    }

    [Fact]
    public void TimerCountsTenthsCarriesSecondsAndMinutesAndStandsStillWhilePaused()
    {
        World.Fresh();
        Timer timer = General().GetComponent<Timer>();
        // The clock reads hours:minutes:seconds:tenths. 0.5 s shows 05 tenths, and 0.5 + 60.6 =
        // 61.1 s shows 1 minute, 1 second, 1 tenth.
        Engine.Run(0.5f);
        Assert.Equal("00:00:00:05", timer.CTime);
        Engine.Run(60.6f);
        Assert.Equal("00:01:01:01", timer.CTime);
        // With timeScale at 0, two seconds of steps add nothing, so the clock stays at 61.1 s.
        Time.timeScale = 0;
        Engine.Run(2);
        Assert.Equal("00:01:01:01", timer.CTime);
        Time.timeScale = 1;
        timer.isRunning = false;
        Engine.Step();
        Assert.Equal("00:00:00:00", timer.CTime);
    }

    [Fact]
    public void LoadDestroysThePreviousRootLoadsAdditivelyAndIgnoresALoadWhileBusy()
    {
        World.Fresh();
        LoadSceneAsync loader = General().GetComponent<LoadSceneAsync>();
        GameObject oldRoot = new GameObject("main-Root");
        int builds = 0;
        Engine.scenes["level1"] = () => { builds++; new GameObject("level1-Root"); };
        Engine.scenes["score"] = () => new GameObject("score-Root");
        Engine.Step();

        // The second Load comes while the first is still busy and is ignored: the level1 builder
        // runs once and no score root appears.
        loader.Load("level1", "main");
        loader.Load("score", "main");
        Assert.False(loader.IsDone);
        // One step removes the root named after the old scene (main-Root), adds level1 beside what
        // remains and keeps the general object. IsDone only turns true on the following step.
        Engine.Step();
        Assert.True(oldRoot == null);
        Assert.NotNull(GameObject.Find("level1-Root"));
        Assert.NotNull(GameObject.Find("GeneralObject"));
        Engine.Step();
        Assert.True(loader.IsDone);
        Assert.Equal(1, builds);
        Assert.Null(GameObject.Find("score-Root"));
    }
}
