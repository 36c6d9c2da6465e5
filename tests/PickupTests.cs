/*
 * Checks pickups in level1. Coins, mirrors and the dimension logo add to TempCoins once and play
 * their clip and sound before going. Mushroom and brick blocks react to a jump from below. A
 * released mushroom rises, walks, turns at a wall and grows the player.
 */
using UnityEngine;
using Xunit;

// J12 coins, J13 blocks, J14 mushroom.
public class PickupTests
{
    [Fact]
    public void CoinsMirrorsAndLogosCountOnceWithTheirClipAndSoundThenGo()
    {
        Controls c = World.Level("level1");
        Transform root = c.transform.parent;
        Coin coin = Scenes.Coin(root, "coin", 1.5f, 0.3f);
        Coin mirror = Scenes.Coin(root, "mirror", 2.5f, 0.3f);
        mirror.isMirror = true;
        Scenes.Coin(root, "logo", 3.5f, 0.3f).isDimensionLogo = true;
        // A quarter second of walking right takes the coin at 1.5: TempCoins becomes 100, its
        // child clip shows, its sound plays and its renderer hides.
        World.Hold(KeyCode.RightArrow, 0.25f);
        Assert.Equal("100", Controls.generalObjectComponent.TempCoins);
        Assert.True(coin.child.activeSelf);
        Assert.True(coin.GetComponent<AudioSource>().isPlaying);
        Assert.False(coin.renderer.enabled);
        World.Hold(KeyCode.RightArrow, 0.4f);
        // The mirror and the logo together add 1500, bringing the total to 1600. Walking back over
        // their spots adds nothing.
        Assert.Equal("1600", Controls.generalObjectComponent.TempCoins);
        Assert.Equal("Mirror", mirror.GetComponent<AudioSource>().clip.name);
        World.Hold(KeyCode.LeftArrow, 0.3f);
        Assert.Equal("1600", Controls.generalObjectComponent.TempCoins);
        // The coin is gone within about 1.25 s of being touched, while the mirror lasts about
        // another second.
        Engine.Run(0.3f);
        Assert.True(coin == null);
        Assert.True(mirror != null);
        Engine.Run(1);
        Assert.True(mirror == null);
    }

    [Fact]
    public void JumpingIntoAMushroomBlockRevealsItOnceAndIntoABrickBreaksIt()
    {
        Controls c = World.Level("level1");
        Transform root = c.transform.parent;
        GameObject block = Scenes.MashromBlock(root, 0, 2.3f);
        // A half-second jump under the block at height 2.3 hides it and shows child 0 and the
        // mushroom at child 1. A second jump, after the mushroom is turned off, does not bring it
        // back.
        World.Hold(KeyCode.UpArrow, 0.5f);
        GameObject mashrom = block.transform.GetChild(1).gameObject;
        Assert.False(block.renderer.enabled);
        Assert.True(mashrom.activeSelf);
        Assert.True(block.transform.GetChild(0).gameObject.activeSelf);
        Engine.Run(1);
        mashrom.SetActive(false);
        World.Hold(KeyCode.UpArrow, 0.5f);
        Assert.False(mashrom.activeSelf);

        GameObject brick = Scenes.Make("brick", root, 3, 2.3f);
        brick.tag = "brick-block";
        Scenes.Box(brick, 1, 1);
        brick.AddComponent<AudioSource>();
        brick.AddComponent<MovieClipBehaviour>();
        Engine.Run(1);
        // After moving right under the brick at x 3, a jump disables its collider and plays its
        // clip and sound. 0.4 s later the brick is destroyed.
        World.Hold(KeyCode.RightArrow, 0.5f);
        Engine.Run(0.5f);
        World.Hold(KeyCode.UpArrow, 0.3f);
        Assert.False(brick.collider2D.enabled);
        Assert.True(brick.GetComponent<MovieClipBehaviour>().movieClip.isPlaying);
        Assert.True(brick.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.4f);
        Assert.True(brick == null);
    }

    [Fact]
    public void TheMushroomRisesWalksTurnsAndGrowsThePlayer()
    {
        Controls c = World.Level("level1");
        Transform root = c.transform.parent;
        Scenes.Box(Scenes.Make("wall", root, 6, 0.5f), 1, 3).gameObject.layer = Scenes.Wall;
        GameObject mashrom = Scenes.MashromBlock(root, 3, 2.3f).transform.GetChild(1).gameObject;
        mashrom.SetActive(true);
        // The mushroom rises kinematic for about half a second to 3.15 to 3.35, then drops its
        // kinematic flag. It walks right until the wall at x 6 turns it back.
        Engine.Run(0.5f);
        Assert.True(mashrom.rigidbody2D.isKinematic);
        Assert.InRange(mashrom.transform.position.y, 2.7f, 3.2f);
        Engine.Run(0.5f);
        Assert.InRange(mashrom.transform.position.y, 3.15f, 3.35f);
        Assert.False(mashrom.rigidbody2D.isKinematic);
        Engine.Run(1);
        Assert.True(mashrom.transform.position.x > 3.5f);
        Engine.Run(1.5f);
        Assert.True(mashrom.GetComponent<Mashrom>().xspeed < 0);
        Assert.False(c.isBig);
        // When the mushroom reaches the player, the growing clip at index 4 shows and the body is
        // kinematic. 1.1 s later the player is big, no longer growing or kinematic, and the
        // mushroom is gone.
        World.StepUntil(() => c.IsGrowing, 5);
        Assert.True(c.rSmallMovieClips[4].activeSelf);
        Assert.True(c.rigidbody2D.isKinematic);
        Engine.Run(1.1f);
        Assert.True(c.isBig);
        Assert.False(c.IsGrowing);
        Assert.False(c.rigidbody2D.isKinematic);
        Assert.True(mashrom == null);
    }
}
