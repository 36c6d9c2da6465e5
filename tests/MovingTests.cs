/*
 * Covers an HVMoving platform's run, turn, wait and stop, and how it carries the player and a
 * resting stone. Also covers the pipe enemy, fire collection, dragon fire and clip player, and the
 * camera's smooth follow with its gap and limits. Objects go under the level1 root, time advances
 * with Engine.Run, and positions are checked against ranges or to two decimal places.
 */
using UnityEngine;
using Xunit;

// J18 moving things, J20 camera follow.
public class MovingTests
{
    /// <summary>
    /// A horizontal 2 by 0.4 platform with speed 2, offset 3 and startTime 0.5, which the timings
    /// below are measured against.
    /// </summary>
    static HVMoving Platform(Transform root, float x, float y)
    {
        GameObject platform = Scenes.Make("platform", root, x, y);
        Scenes.Box(platform, 2, 0.4f);
        HVMoving moving = platform.AddComponent<HVMoving>();
        moving.Speed = 2;
        moving.offset = 3;
        moving.startTime = 0.5f;
        moving.direction = HVMoving.Direction.HORIZONTAL;
        return moving;
    }

    [Fact]
    public void APlatformMovesWithinItsOffsetWaitsTurnsBackAndStops()
    {
        Transform root = World.Level("level1").transform.parent;
        HVMoving moving = Platform(root, 20, 3);
        // By 1.6 s the platform starting at x 20 has reached 20 + 3 = 23 and turned, with scale x
        // -1 and Speed -2. It has also been put on the movingplatform layer.
        Engine.Run(1.6f);
        Assert.Equal(LayerMask.NameToLayer("movingplatform"), moving.gameObject.layer);
        Assert.InRange(moving.transform.position.x, 23, 23.05f);
        Assert.Equal(-1, moving.transform.localScale.x);
        Assert.Equal(-2, moving.Speed);
        // It holds at 23 for the next 0.4 s, then moves back into 21.9 to 22.5 over 0.5 s more.
        Engine.Run(0.4f);
        Assert.InRange(moving.transform.position.x, 23, 23.05f);
        Engine.Run(0.5f);
        Assert.InRange(moving.transform.position.x, 21.9f, 22.5f);
        // StopRunning freezes the position and disables the component.
        moving.StopRunning();
        float x = moving.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, moving.transform.position.x);
        Assert.False(moving.enabled);
    }

    /// <summary>
    /// A 0.6 stone with a ground point 0.35 below it, tested against the movingplatform mask. Its
    /// time limit of 10 lets it outlast the test.
    /// </summary>
    static GameObject Stone(Transform root, float x, float y)
    {
        GameObject stone = Scenes.Make("stone", root, x, y);
        stone.AddComponent<Rigidbody2D>();
        Scenes.Box(stone, 0.6f, 0.6f);
        Stone s = stone.AddComponent<Stone>();
        s.groundPoint = Scenes.Make("ground", stone.transform, x, y - 0.35f).transform;
        s.movingPlatformLayer = 1 << LayerMask.NameToLayer("movingplatform");
        s.detroyTimeLimit = 10;
        return stone;
    }

    [Fact]
    public void AMovingPlatformCarriesThePlayerAndAStoneStandingOnIt()
    {
        Controls c = World.Level("level1");
        Transform root = c.transform.parent;
        HVMoving moving = Platform(root, 3, 0.5f);
        // Speed 1, so over the one-second window each carried object should move one unit.
        moving.Speed = 1;
        Scenes.Make("Stones", root, 0, 0);
        GameObject stone = Stone(root, 3, 1.2f), fast = Stone(root, 2.3f, 1.0f);
        // The second stone crosses the platform at -5 units/s and is expected not to be taken as a
        // child.
        fast.rigidbody2D.velocity = new Vector2(-5, 0);
        c.transform.position = new Vector3(3.7f, 1.6f, 0);
        Engine.Run(0.1f);
        Assert.NotSame(moving.transform, fast.transform.parent);
        Engine.Run(0.4f);

        // On the platform, the player and the resting stone become its children and the camera
        // follows in Update. Walking off with Left returns the player to the root and the camera
        // to FixedUpdate.
        Assert.Same(moving.transform, c.transform.parent);
        Assert.Same(moving.transform, stone.transform.parent);
        Assert.Equal(SmoothFollow.FollowMethod.UPDATE, Camera.main.GetComponent<SmoothFollow>().followMethod);
        float platformX = moving.transform.position.x, playerX = c.transform.position.x, stoneX = stone.transform.position.x;
        Engine.Run(1);
        Assert.Equal(1, moving.transform.position.x - platformX, 2);
        Assert.Equal(1, c.transform.position.x - playerX, 2);
        Assert.Equal(1, stone.transform.position.x - stoneX, 2);
        World.Hold(KeyCode.LeftArrow, 1);
        Assert.Same(root, c.transform.parent);
        Assert.Equal(SmoothFollow.FollowMethod.FIXEDUPDATE, Camera.main.GetComponent<SmoothFollow>().followMethod);
    }

    [Fact]
    public void PipeEnemyFiresDragonFireAndClipPlayersMoveAndPlay()
    {
        Transform root = World.Level("level1").transform.parent;
        PipeEnemy pipeEnemy = Scenes.Make("pipe-enemy", root, 20, 3).AddComponent<PipeEnemy>();
        pipeEnemy.startTime = 0.2f;
        FireCollection fires = Scenes.Make("fires", root, 25, 3).AddComponent<FireCollection>();
        GameObject dragonFire = Scenes.Make("dragon-fire", root, 30, 0);
        dragonFire.AddComponent<SpriteRenderer>();
        dragonFire.AddComponent<AudioSource>();
        dragonFire.AddComponent<DragonFire>();
        GameObject clip = Scenes.Clip("clip", root, true);
        clip.AddComponent<MovieClipPlayer>();

        Engine.Run(1.5f);
        // At 1.5 s the pipe enemy, starting at y 3 with startTime 0.2, has sunk to about 1.2 and
        // the fires are turned about 150 degrees. By 2.9 s the pipe enemy is back near 3.
        Assert.InRange(pipeEnemy.transform.position.y, 1.2f, 1.25f);
        Assert.InRange(fires.transform.eulerAngles.z, 148, 152);
        Assert.False(dragonFire.GetComponent<AudioSource>().isPlaying);
        Assert.True(clip.GetComponent<MovieClipBehaviour>().movieClip.isPlaying);
        Engine.Run(1.4f);
        Assert.InRange(pipeEnemy.transform.position.y, 2.97f, 3);
        // The dragon fire at x 30 stays silent; moved to x 5, it starts its sound after one step.
        dragonFire.transform.position = new Vector3(5, 0, 0);
        Engine.Step();
        Assert.True(dragonFire.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheCameraKeepsItsStartGapEasedAndWithinItsLimits()
    {
        Controls c = World.Level("level1");
        Transform cam = Camera.main.transform;
        // After holding Right for 1 s, the camera is easing toward a 3-unit lead, 2.5 to 3 ahead.
        // Half a second more brings it to exactly 3.
        World.Hold(KeyCode.RightArrow, 1);
        Assert.InRange(cam.position.x - c.transform.position.x, 2.5f, 3);
        Engine.Run(0.5f);
        Assert.Equal(3, cam.position.x - c.transform.position.x, 2);
        // Held Left, the camera stops at x 3, its lower limit. With the player put at x 69, a
        // 3-unit lead would need 72, so the camera stops at its upper limit of 70.
        World.Hold(KeyCode.LeftArrow, 2);
        Assert.Equal(3, cam.position.x, 2);
        c.transform.position = new Vector3(69, 1, 0);
        Engine.Run(1);
        Assert.Equal(70, cam.position.x, 2);
    }
}
