/*
 * Drives the player through built levels by feeding keys and touches into Input and advancing time
 * with Engine, then checks the Controls component's clips, physics, sounds and shared counters.
 * Most tests start from World.Level, which leaves the player 2.5 s after the level starts. The
 * rest build the general object and level step by step so the platform or a field can be changed
 * before the player starts. Walking, jumping, hitting, idle dancing, death by enemy body or
 * trigger, the two level entrances and the end-of-game logo each get a test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J7 player control, J8 idle dance, J9 death, J10 pipes, J11 end of game.
public class PlayerTests
{
    [Fact]
    public void ArrowsWalkTurnAndJumpWithTheirClips()
    {
        // After World.Level the small right-facing standing clip, index 0, is the one shown.
        Controls c = World.Level("level1");
        Assert.True(c.rSmallMovieClips[0].activeSelf);
        // RightArrow held for 0.5 s at the asserted 6 units/s moves the player about 3 units,
        // hence the 2.8 to 3.1 range; the walk clip at index 1 replaces index 0.
        Input.keys.Add(KeyCode.RightArrow);
        Engine.Run(0.5f);
        Assert.Equal(6f, c.rigidbody2D.velocity.x);
        Assert.InRange(c.transform.position.x, 2.8f, 3.1f);
        Assert.True(c.rSmallMovieClips[1].activeSelf);
        Assert.False(c.rSmallMovieClips[0].activeSelf);
        Input.keys.Clear();
        // Holding Left for only 0.1 s is enough to flip the facing and switch to the left clip
        // set.
        World.Hold(KeyCode.LeftArrow, 0.1f);
        Assert.False(c.IsFlipedRight);
        Assert.True(c.lSmallMovieClips[1].activeSelf);

        // A 0.2 s Up press must lift the player above 1.5 and show jump clip 2 from the left set,
        // since the facing is still left.
        World.Hold(KeyCode.UpArrow, 0.2f);
        float top = c.transform.position.y;
        Assert.True(top > 1.5f);
        Assert.True(c.lSmallMovieClips[2].activeSelf);
        // Holding Up for another 0.1 s must leave the vertical speed below 6.5, so a held key does
        // not keep the rise at full speed.
        World.Hold(KeyCode.UpArrow, 0.1f);
        Assert.True(c.rigidbody2D.velocity.y < 13 * 0.5f);
        // One second later the player is back near ground height 0.3 and standing.
        Engine.Run(1);
        Assert.InRange(c.transform.position.y, 0.25f, 0.35f);
        Assert.True(c.lSmallMovieClips[0].activeSelf);
    }

    [Fact]
    public void SpaceHitsOnlyWhenBigUntilTheHitClipPassesFrame12()
    {
        Controls c = World.Level("level1");
        // While small, Space starts no hit; once isBig is set it shows rMovieClips[3] and sets the
        // hit area's isHitting animator bool.
        World.Hold(KeyCode.Space, 0.02f);
        Assert.False(c.IsHitting);
        c.isBig = true;
        World.Hold(KeyCode.Space, 0.02f);
        Assert.True(c.IsHitting);
        Assert.True(c.rMovieClips[3].activeSelf);
        Assert.True(c.hitArea.GetComponent<Animator>().GetBool("isHitting"));
        // IsHitting still holds at 0.2 s and is cleared by 0.3 s; the hit clip passes frame 12
        // within that window.
        Engine.Run(0.2f);
        Assert.True(c.IsHitting);
        Engine.Run(0.1f);
        Assert.False(c.IsHitting);
    }

    [Fact]
    public void OnAPhoneTheJoystickWalksAndTheButtonsJumpAndHit()
    {
        // The platform must be Android before the general object and level start, so the scene is
        // built step by step instead of through World.Level.
        World.Fresh();
        Application.platform = RuntimePlatform.Android;
        Scenes.General();
        Scenes.Level("level1");
        Engine.Run(2.5f);
        Controls c = GameObject.Find("Player").GetComponent<Controls>();
        Assert.True(c.joystickContainer.activeSelf);

        // A touch that begins at (100,100) and then moves 80 px right acts as a rightward joystick
        // push; 0.5 s of it carries the player past x 2.
        Input.touches.Add(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began });
        Engine.Step();
        Input.touches[0] = new Touch { position = new Vector2(180, 100), phase = TouchPhase.Moved };
        Engine.Run(0.5f);
        Assert.True(c.transform.position.x > 2);
        Input.touches.Clear();
        Engine.Step();

        // On the 800x600 screen from World.Fresh this touch lands at (730,70), just past 90% of
        // the width and 10% of the height. A Began step and then a 0.2 s Stationary hold make the
        // player jump above 1.5.
        Input.touches.Add(new Touch { position = new Vector2(0.9f * 800 + 10, 0.1f * 600 + 10), phase = TouchPhase.Began });
        Engine.Step();
        Input.touches[0] = new Touch { position = Input.touches[0].position, phase = TouchPhase.Stationary };
        Engine.Run(0.2f);
        Assert.True(c.transform.position.y > 1.5f);
        Input.touches.Clear();
        // The 1.5 s wait lets the jump land before the hit button is tried.
        Engine.Run(1.5f);
        c.isBig = true;
        // The hit touch is at (650,70), just past 80% of the width; a single Stationary touch with
        // no Began step starts a hit while big.
        Input.touches.Add(new Touch { position = new Vector2(0.8f * 800 + 10, 0.1f * 600 + 10), phase = TouchPhase.Stationary });
        Engine.Step();
        Assert.True(c.IsHitting);
    }

    [Fact]
    public void IdleWhileBigDancesToTheDanceMusicAndMovingBringsTheMusicBack()
    {
        Controls c = World.Level("level1");
        c.isBig = true;
        AudioSource music = GameObject.Find("Main").GetComponent<AudioSource>();
        // While big and idle there is no dance at 8 s, but by 9.5 s the dance clip shows and the
        // "Dance" music plays. Any movement ends the dance and brings back "Music", playing.
        Engine.Run(8);
        Assert.False(c.fdanceClip.activeSelf);
        Engine.Run(1.5f);
        Assert.True(c.fdanceClip.activeSelf);
        Assert.Equal("Dance", music.clip.name);
        World.Hold(KeyCode.RightArrow, 0.1f);
        Assert.False(c.fdanceClip.activeSelf);
        Assert.Equal("Music", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void TouchingAnEnemyKillsThePlayerAndAsksForAnAdLater()
    {
        World.Fresh();
        Scenes.General();
        Controls c = Scenes.Level("level1").GetComponent<Controls>();
        c.joystickContainer = null; // a desktop scene may leave it unset
        Engine.Run(2.5f);
        // The enemy is placed to the right at x 3; StepUntil steps for up to 3 s until the contact
        // kills the player.
        Scenes.Enemy(c.transform.parent, 3, 0.3f, -1.8f);
        World.StepUntil(() => c.IsDead, 3);

        Assert.True(c.IsDead);
        // A death raises Deaths from zero to "1", plays "Die" and shows small clip 3. It also
        // stops the camera follow, turns every collider into a trigger and gives the body an
        // upward speed.
        Assert.Equal("1", Controls.generalObjectComponent.Deaths);
        Assert.Equal("Die", c.GetComponent<AudioSource>().clip.name);
        Assert.True(c.rSmallMovieClips[3].activeSelf);
        Assert.False(Camera.main.GetComponent<SmoothFollow>().follow);
        Assert.All(c.GetComponents<Collider2D>(), col => Assert.True(col.isTrigger));
        Assert.True(c.rigidbody2D.velocity.y > 0);
        // The ad request is logged later than 3.3 s but within 3.5 s after the death.
        Engine.Run(3.3f);
        Assert.False(World.Logged("AdBuddiz"));
        Engine.Run(0.2f);
        Assert.True(World.Logged("AdBuddiz"));
    }

    [Fact]
    public void AnEnemyTriggerKillsToo()
    {
        Controls c = World.Level("level1");
        // A trigger collider tagged "enemy" at x 1.5 kills the player just as an enemy body does.
        Scenes.Box(Scenes.Make("green-fire", c.transform.parent, 1.5f, 0.3f), 0.5f, 0.5f, true).tag = "enemy";
        World.Hold(KeyCode.RightArrow, 0.5f);
        Assert.True(c.IsDead);
        Assert.Equal("1", Controls.generalObjectComponent.Deaths);
    }

    [Fact]
    public void DownOnTheLevel2EntranceBanksTheCoinsAndLoadsLevel2()
    {
        Controls c = World.Level("level1");
        Transform root = c.transform.parent;
        // The pipe is a 2x2 ground box at x 6, and the level2 entrance is a trigger just above its
        // top; listing the pipe in Level1TriggerOnWordEnd lets Controls change it.
        GameObject pipe = Scenes.Make("pipe", root, 6, 0.5f);
        Scenes.Box(pipe, 2, 2).gameObject.layer = Scenes.Ground;
        Scenes.Box(Scenes.Make("level2-enter-point", root, 6, 1.6f), 1.5f, 0.3f, true);
        c.Level1TriggerOnWordEnd = new[] { pipe };
        GeneralObject general = Controls.generalObjectComponent;
        // With 200 banked and 300 pending, the expected TotalCoins is "300": the level change
        // copies TempCoins over TotalCoins instead of adding them to make 500.
        general.TotalCoins = "200";
        general.TempCoins = "300";
        c.isBig = true;
        // The player is placed big on top of the pipe, and 0.5 s lets it settle on the entrance
        // trigger before Down is pressed.
        c.transform.position = new Vector3(6, 2.6f, 0);
        Engine.Run(0.5f);
        // Down makes the body kinematic and the pipe a trigger so the player can sink into the
        // pipe. Two seconds later level2 is loaded and the old player is destroyed, which Unity's
        // overloaded == reports as null.
        World.Hold(KeyCode.DownArrow, 0.5f);
        Assert.True(c.rigidbody2D.isKinematic);
        Assert.True(pipe.collider2D.isTrigger);
        Engine.Run(2);

        Assert.Equal("level2", Application.loadedLevelName);
        Assert.True(c == null);
        Assert.Equal("300", general.TotalCoins);
    }

    [Fact]
    public void ReachingTheLevel3EntranceBigLoadsLevel3()
    {
        // Level2 starts the player big, and entering level3 needs a big player.
        Controls c = World.Level("level2");
        Assert.True(c.isBig);
        Scenes.Box(Scenes.Make("level3-enter-point", c.transform.parent, 3, 0.3f), 1, 2, true);
        World.Hold(KeyCode.RightArrow, 0.5f);
        Engine.Run(1.5f);
        Assert.Equal("level3", Application.loadedLevelName);
    }

    [Fact]
    public void TheDimensionLogoEndsTheGame()
    {
        Controls c = World.Level("level1");
        // Picking up a coin flagged isDimensionLogo stops the timer, stores playTime, logs the end
        // movie and removes Main. ReachedEndOfGame and TempCoins "500" follow 1.1 s later.
        Scenes.Coin(c.transform.parent, "dimension-logo", 2, 0.3f).isDimensionLogo = true;
        Engine.Run(1.3f);
        World.Hold(KeyCode.RightArrow, 0.5f);

        // The expected time spans the 2.5 s start run, the 1.3 s wait and the walk to the pickup.
        Assert.Equal("00:00:04:01", c.playTime);
        Assert.False(c.timerComponent.isRunning);
        Assert.True(World.Logged("PlayFullScreenMovie EndMario.mp4"));
        Assert.Null(GameObject.Find("Main"));
        Assert.False(c.ReachedEndOfGame);
        Engine.Run(1.1f);
        Assert.True(c.ReachedEndOfGame);
        Assert.Equal("500", Controls.generalObjectComponent.TempCoins);
    }
}
