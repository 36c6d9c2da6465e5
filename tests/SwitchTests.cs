/*
 * Builds a level1 scene with two switches, a pipe gate, a camera pause object, a lock, a stone
 * spawner and two stones, then walks the player right across both switches. MakeSwitch makes an
 * OFF trigger switch with on and off clips that reports to the gate. The test checks that the
 * first switch starts a camera pan to the lock and later resumes play. It also checks that turning
 * on every switch clears stones and opens the gate.
 */
using UnityEngine;
using Xunit;

// J19 switches and the pipe gate, with the camera's pans.
public class SwitchTests
{
    static Switch MakeSwitch(Transform root, float x, int order, GameObject gate)
    {
        GameObject go = Scenes.Make("switch" + order, root, x, 0.3f);
        Scenes.Box(go, 0.5f, 0.5f, true);
        Switch s = go.AddComponent<Switch>();
        s.switchOrder = order;
        s.status = Switch.SwitchStatus.OFF;
        s.gateContainer = gate;
        s.switchOnMovieClipObj = Scenes.Clip("on", go.transform);
        s.switchOffMovieClipObj = Scenes.Clip("off", go.transform);
        return s;
    }

    [Fact]
    public void SwitchOnePansToTheLockAndAllSwitchesOpenTheGate()
    {
        World.Fresh();
        Scenes.General();
        GameObject player = Scenes.Level("level1");
        Controls c = player.GetComponent<Controls>();
        Transform root = player.transform.parent;
        // The player carries a small trigger tagged "player-switch-point", placed one unit above
        // its origin.
        Scenes.Box(Scenes.Make("switch-point", player.transform, 0, 1), 0.3f, 0.3f, true).tag = "player-switch-point";
        GameObject pauseOb = Scenes.Make("pause-ob", root, 30, 5);
        // The pause object is found by this tag.
        pauseOb.tag = "camera-pauseob1";
        HVMoving paused = pauseOb.AddComponent<HVMoving>();
        HVMoving lockMoving = Scenes.Make("switch-lock", root, 10, 1).AddComponent<HVMoving>();
        // The lock starts stopped and moves vertically once it is started.
        lockMoving.isRunning = false;
        lockMoving.direction = HVMoving.Direction.VERTICAL;
        GameObject spawner = Scenes.Make("stone-spawner", root, 50, 5);
        spawner.tag = "stonespwaner";
        StoneSpwan spwan = spawner.AddComponent<StoneSpwan>();
        // A spwanTime of 100 keeps new stones from appearing during the test.
        spwan.spwanTime = 100;
        GameObject stones = Scenes.Make("Stones", root, 0, 0);
        // One stone sits at ground height at x 40 and one is raised to y 3 at x 45, to show which
        // stones are removed.
        GameObject lowStone = Scenes.Make("stone", stones.transform, 40, 0);
        GameObject highStone = Scenes.Make("stone", stones.transform, 45, 3);
        GameObject gate = Scenes.Make("gate", root, 15, 2);
        PipeGateController controller = gate.AddComponent<PipeGateController>();
        // The gate clip gets a solid 1x3 box that blocks the way until the gate opens.
        GameObject pipeGate = Scenes.Clip("pipe-gate", gate.transform, true);
        Scenes.Box(pipeGate, 1, 3);
        controller.gateMovieClipObj = pipeGate;
        Switch first = MakeSwitch(root, 2, 1, gate), second = MakeSwitch(root, 4, 2, gate);
        controller.switches = new[] { first.gameObject, second.gameObject };
        Engine.Run(2.5f);
        Assert.True(first.switchOffMovieClipObj.activeSelf);

        Input.keys.Add(KeyCode.RightArrow);
        // Within 1 s the first switch turns ON, the player stops to wait for the camera and the
        // pause object halts.
        World.StepUntil(() => !c.isRunning, 1);
        Assert.Equal(Switch.SwitchStatus.ON, first.status);
        Assert.True(first.switchOnMovieClipObj.activeSelf);
        Assert.True(c.IsWaitingCamera);
        Assert.False(paused.isRunning);
        // The camera pans past x 8 toward the lock at x 10 before the lock starts moving.
        World.StepUntil(() => lockMoving.isRunning, 5);
        Assert.True(Camera.main.transform.position.x > 8);
        // When the pan is over, the lock stops and is disabled, the pause object resumes, and the
        // camera settles about 3 units ahead of the player.
        World.StepUntil(() => c.isRunning, 10);
        Assert.True(c.isRunning);
        Assert.False(lockMoving.isRunning);
        Assert.False(lockMoving.enabled);
        Assert.True(paused.isRunning);
        Assert.InRange(Camera.main.transform.position.x - player.transform.position.x, 2.8f, 3.2f);

        // The second switch stops the spawner, and on the next step only the raised stone is
        // removed.
        World.StepUntil(() => !c.isRunning, 1);
        Assert.Equal(Switch.SwitchStatus.ON, second.status);
        Assert.False(spwan.isRunning);
        Engine.Step();
        Assert.True(highStone == null);
        Assert.False(lowStone == null);
        // Once the gate reports Opened, another 0.45 s makes its collider a trigger and starts its
        // clip; then the player and the spawner run again.
        World.StepUntil(() => controller.status == PipeGateController.GateStatus.Opened, 5);
        Engine.Run(0.45f);
        Assert.True(pipeGate.collider2D.isTrigger);
        Assert.True(pipeGate.GetComponent<MovieClipBehaviour>().movieClip.isPlaying);
        World.StepUntil(() => c.isRunning, 10);
        Assert.True(c.isRunning);
        Assert.True(spwan.isRunning);
        Input.keys.Clear();
    }
}
