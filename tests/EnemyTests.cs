/*
 * Drives enemies in a loaded level1. A short Space press kicks an enemy within reach, while an
 * enemy left alone kills the player. Walkers reverse against a wall-layer mask and are removed
 * once moved to y 8.5. Spawners drop stones, fish and fires under their named containers on a
 * timer, with prefabs built through the Scenes helpers and time advanced by Engine.Run.
 */
using UnityEngine;
using Xunit;

// J15 hitting enemies, J16 walking enemies, J17 spawners.
public class EnemyTests
{
    /// <summary>
    /// The parent of the player in a freshly loaded level1, used as the root that test objects and
    /// containers go under.
    /// </summary>
    static Transform Root() { return World.Level("level1").transform.parent; }

    /// <summary>
    /// Makes an inactive template with a rigid body and a square box, optionally a trigger. Being
    /// inactive, the template takes no part until a spawner copies it.
    /// </summary>
    static GameObject Prefab(string name, float size, bool trigger = false)
    {
        GameObject prefab = Scenes.Make(name, null, 0, 0);
        prefab.AddComponent<Rigidbody2D>();
        Scenes.Box(prefab, size, size, trigger);
        prefab.SetActive(false);
        return prefab;
    }

    [Fact]
    public void HittingKicksAnEnemyInTheHitAreaAwayInTheFacingDirection()
    {
        Controls c = World.Level("level1");
        c.isBig = true;
        E1 enemy = Scenes.Enemy(c.transform.parent, 1.9f, 0.3f, -1.8f);
        // A big player pressing Space for 0.02 s hits the enemy placed just ahead. The kick turns
        // it into a spinning trigger tagged hited-enemy, flung right faster than 5 units/s, and
        // puts the Kick clip on the player.
        World.Hold(KeyCode.Space, 0.02f);
        Engine.Run(0.2f);

        Assert.Equal("hited-enemy", enemy.tag);
        Assert.Equal("Kick", c.GetComponent<AudioSource>().clip.name);
        Assert.True(enemy.IsRotating);
        Assert.True(enemy.collider2D.isTrigger);
        Assert.True(enemy.rigidbody2D.velocity.x > 5);
        Assert.False(c.IsDead);
    }

    [Fact]
    public void AnEnemyOutsideAHitIsNotKickedAndKills()
    {
        Controls c = World.Level("level1");
        c.isBig = true;
        E1 enemy = Scenes.Enemy(c.transform.parent, 1.9f, 0.3f, -1.8f);
        // Same setup without the Space press: the enemy keeps its enemy tag, and one second of
        // contact kills the big player.
        Engine.Run(1);
        Assert.Equal("enemy", enemy.tag);
        Assert.True(c.IsDead);
    }

    [Fact]
    public void WalkersTurnAtTheirLayerAndGoAboveY8()
    {
        Transform root = Root();
        E1 e1 = Scenes.Enemy(root, 66, 0.3f, 1.8f);
        GameObject croc = Scenes.Make("crocodile", root, 66, 3);
        croc.AddComponent<Rigidbody2D>().gravityScale = 0;
        Crocodile crocodile = croc.AddComponent<Crocodile>();
        crocodile.rMovieClipObj = Scenes.Clip("right", croc.transform, true);
        crocodile.lMovieClipObj = Scenes.Clip("left", croc.transform, true);
        crocodile.rightPoint = Scenes.Make("r", croc.transform, 66.5f, 3).transform;
        crocodile.leftPoint = Scenes.Make("l", croc.transform, 65.5f, 3).transform;
        // 1 << Scenes.Wall turns the wall layer number into the bit mask the crocodile checks
        // against.
        crocodile.layer = 1 << Scenes.Wall;
        Engine.Step();
        Assert.True(crocodile.rMovieClipObj.activeSelf);
        Assert.False(crocodile.lMovieClipObj.activeSelf);
        // After two seconds both walkers have turned to negative x speed, the E1 staying left of x
        // 69, and the crocodile has swapped to its left clip.
        Engine.Run(2);
        Assert.True(e1.xspeed < 0);
        Assert.True(e1.transform.position.x < 69);
        Assert.True(crocodile.xspeed < 0);
        Assert.True(crocodile.lMovieClipObj.activeSelf);
        Assert.False(crocodile.rMovieClipObj.activeSelf);
        // Moved to y 8.5, the walker is destroyed on the next step.
        e1.transform.position = new Vector3(50, 8.5f, 0);
        Engine.Step();
        Assert.True(e1 == null);
    }

    [Fact]
    public void StonesAreLaunchedAreEnemiesWhileMovingAndGoAfterTheirTime()
    {
        Transform root = Root();
        GameObject stones = Scenes.Make("Stones", root, 0, 0);
        GameObject prefab = Prefab("stone-prefab", 0.6f);
        Stone stone = prefab.AddComponent<Stone>();
        stone.groundPoint = Scenes.Make("ground", prefab.transform, 0, -0.35f).transform;
        stone.movingPlatformLayer = 1 << LayerMask.NameToLayer("movingplatform");
        GameObject spawner = Scenes.Make("spawner", root, 65, 0);
        StoneSpwan spwan = spawner.AddComponent<StoneSpwan>();
        spwan.stonePrefab = prefab;
        spwan.spwanTime = 2;

        // With spwanTime 2, the first stone appears between 2 and 2.1 s. It is named stone, tagged
        // enemy and moving right faster than 3.
        Engine.Run(2.1f);
        Assert.Equal(1, stones.transform.childCount);
        GameObject first = stones.transform.GetChild(0).gameObject;
        Assert.Equal("stone", first.name);
        Assert.Equal("enemy", first.tag);
        Assert.True(first.rigidbody2D.velocity.x > 3);
        // Two seconds later the first stone has stopped counting as an enemy: it is untagged and
        // on the friendly-stone layer. A second stone has spawned by then.
        Engine.Run(2);
        Assert.Equal("Untagged", first.tag);
        Assert.Equal(LayerMask.NameToLayer("friendly-stone"), first.layer);
        Assert.Equal(2, stones.transform.childCount);
        spwan.isRunning = false;
        // With the spawner stopped, dropping the second stone to y -7 removes it on the next step.
        // 2.5 s later the first stone is gone by its own time limit.
        stones.transform.GetChild(1).position = new Vector3(65, -7, 0);
        Engine.Step();
        Assert.Equal(1, stones.transform.childCount);
        Engine.Run(2.5f);
        Assert.True(first == null);
        Assert.Equal(0, stones.transform.childCount);
    }

    [Fact]
    public void FishAndFiresAreLaunchedUnderTheirContainers()
    {
        Transform root = Root();
        GameObject fishes = Scenes.Make("Fishes", root, 0, 0), fires = Scenes.Make("Fires", root, 0, 0);
        GameObject fishPrefab = Prefab("fish-prefab", 0.5f, true);
        fishPrefab.AddComponent<Fish>();
        FishSpwan fishSpwan = Scenes.Make("fish-spawner", root, 30, -3).AddComponent<FishSpwan>();
        fishSpwan.fishPrefab = fishPrefab;
        fishSpwan.spwanTime = 3;
        fishSpwan.yMaxForce = 600;
        FireSpwaner fireSpwaner = Scenes.Make("fire-spawner", root, 40, 3).AddComponent<FireSpwaner>();
        fireSpwaner.firePrefab = Prefab("fire-prefab", 0.5f, true);

        // The fish spawner fires at once. With yMaxForce 600 its fish leaves upward at 11.5 to
        // 12.1 units/s and moves right.
        Engine.Step();
        GameObject fish = fishes.transform.GetChild(0).gameObject;
        Assert.Equal("fish", fish.name);
        Assert.InRange(fish.rigidbody2D.velocity.y, 11.5f, 12.1f);
        Assert.True(fish.rigidbody2D.velocity.x > 0);
        // By 2.1 s the fire spawner has put two green-fire objects under Fires. A second later the
        // first fish is gone, and at spwanTime 3 another has taken its place.
        Engine.Run(2.1f);
        Assert.Equal("green-fire", fires.transform.GetChild(0).name);
        Assert.Equal(2, fires.transform.childCount);
        Engine.Run(1);
        Assert.True(fish == null);
        Assert.Equal(1, fishes.transform.childCount);
    }
}
