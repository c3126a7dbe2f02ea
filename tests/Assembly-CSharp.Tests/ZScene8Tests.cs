using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Scene set-up shared by the tests of levels 9, 11 and 13 (scenes 8, 10 and 12: ZScene8,
// ZScene85 and ZScene9).
static class CubeLevel
{
    // Host.BuildLevel, with ZScene8's changePoint moved away from the player at the origin:
    // coming within 5 units of it turns the change cube.
    public static Host.Level Build(int scene)
    {
        Host.Level level = Host.BuildLevel(scene);
        if (level.Objects.TryGetValue("changePoint", out GameObject point))
        {
            point.transform.position = new Vector3(0, 0, 40);
        }
        return level;
    }

    // The lever: a tile on layer 1, the only layer the handle cast sees.
    public static Transform Handle(Host.Level level) => Host.Tile(level.Objects["rotatehandle"], new Vector3(-8, 0, -4), 1);

    // A link under AllOffMeshLinkFather, which the free view switches off every frame.
    public static OffMeshLink Link(Host.Level level, string name)
    {
        GameObject link = new GameObject(name);
        link.transform.SetParent(level["AllOffMeshLinkFather"]);
        return link.AddComponent<OffMeshLink>();
    }

    public static int Private(Host.Level level, string field) =>
        (int)level.Script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level.Script);

    // The scripts set the mask at the top of Update, from the state (or moveNum, set a frame
    // after the platform arrives) of the frame before.
    public static int AreaMask(Host.Level level)
    {
        Engine.Step(2);
        return level.Player.GetComponent<NavMeshAgent>().areaMask;
    }

    // A release on the lever, then frames until the turn has ended in the given state.
    public static void Turn(Host.Level level, int state)
    {
        Host.Tap(level["rotatehandle"]);
        Assert.True(Host.StepUntil(() => Private(level, "rotateState") == state), "no state " + state);
    }

    public static void AssertPose(Transform t, float x, float y, float z) =>
        Assert.True(Math.Abs(Quaternion.Dot(t.rotation, Quaternion.Euler(x, y, z))) > 0.9999, t.eulerAngles.ToString());

    // A double click with the rig at that yaw: only layer 8 is drawn and the rig glides to the
    // side's pose. Then the tap gate (reset by the double click) runs out.
    public static void EnterView(Host.Level level, float yaw, Vector3 position, Vector3 angles)
    {
        Transform rig = level.Rig.transform;
        rig.eulerAngles = new Vector3(40, yaw, 0);
        Host.DoubleClick();
        Assert.Equal(256, level["playerCamera"].GetComponent<Camera>().cullingMask);
        Assert.True(Host.StepUntil(() => rig.position == position && rig.eulerAngles == angles), rig.position + " " + rig.eulerAngles);
        Engine.Step(32);
    }

    // A second double click draws everything and puts the rig back in its free pose.
    public static void LeaveView(Host.Level level, float yaw)
    {
        Host.DoubleClick();
        Assert.Equal(-1, level["playerCamera"].GetComponent<Camera>().cullingMask);
        Assert.True(level.Rig.transform.position == new Vector3(0, 30, -30));
        Assert.True(level.Rig.transform.eulerAngles == new Vector3(40, yaw, 0), level.Rig.transform.eulerAngles.ToString());
    }

    // A tap on the tile, then frames until the player stands at it.
    public static void WalkTo(Host.Level level, Transform tile)
    {
        Host.Tap(tile);
        Assert.True(Host.StepUntil(() => level.Player.position == tile.position), level.Player.position.ToString());
    }
}

public class ZScene8Tests : GameTest
{
    // The lever turns the cube 1 -> 2 -> 3 and back down to 1; the agent keeps to area mask 73
    // in state 3.
    [Fact]
    public void LeverTurnsTheCubeUpAndBackDown()
    {
        Host.Level level = CubeLevel.Build(8);
        CubeLevel.Handle(level);
        Transform cube = level["rotateBase"];
        Engine.Step(32);

        CubeLevel.Turn(level, 2);
        CubeLevel.AssertPose(cube, -90, 0, 0);
        CubeLevel.Turn(level, 3);
        CubeLevel.AssertPose(cube, -90, 0, 90);
        Assert.Equal(73, CubeLevel.AreaMask(level));
        CubeLevel.Turn(level, 2);
        CubeLevel.AssertPose(cube, -90, 0, 0);
        CubeLevel.Turn(level, 1);
        CubeLevel.AssertPose(cube, -90, 0, -90);
    }

    // Standing on a blocking tile, a release on the lever plays the handle's clip and the cube
    // stays as it is.
    [Theory]
    [InlineData("disRotate1", 0)]
    [InlineData("moveTrigger", 0)]
    [InlineData("disRotate2", 1)]
    public void LeverIsBlockedOnTheStatesTiles(string field, int turnsBefore)
    {
        Host.Level level = CubeLevel.Build(8);
        Transform handle = CubeLevel.Handle(level), cube = level["rotateBase"];
        typeof(ZScene8).GetField(field).SetValue(level.Script, new[] { level.StartTile });
        Engine.Step(32);
        if (turnsBefore == 1)
        {
            CubeLevel.Turn(level, 2);
        }
        Quaternion before = cube.rotation;

        Host.Tap(handle);
        Engine.Step(3);

        Assert.True(handle.GetComponent<Animation>().IsPlaying("旋转把手"));
        Assert.Equal(1 + turnsBefore, CubeLevel.Private(level, "rotateState"));
        Assert.True(cube.rotation == before);
    }

    // Near changePoint the change cube turns to (0,270,0) and the cube moves on to state 4; the
    // lever then turns it 4 -> 5 -> 6 -> 7 -> 4, through the two gimbal-lock poses.
    [Fact]
    public void ChangePointStartsTheSecondCycle()
    {
        Host.Level level = CubeLevel.Build(8);
        CubeLevel.Handle(level);
        Transform cube = level["rotateBase"], near = Host.Tile("near", new Vector3(0, 0, 12));
        level["changePoint"].position = new Vector3(0, 0, 16);
        Engine.Step(32);

        Host.Tap(near);
        Assert.True(Host.StepUntil(() => CubeLevel.Private(level, "rotateState") == 4));
        Assert.False(level.Objects["changePoint"].activeSelf);
        Assert.True(Vector3.Distance(level["changeCube"].eulerAngles, new Vector3(0, 270, 0)) < 0.5f);

        CubeLevel.Turn(level, 5);
        CubeLevel.AssertPose(cube, 0, 0, -90);
        CubeLevel.Turn(level, 6);
        CubeLevel.AssertPose(cube, 90, 90, 0);
        Assert.Equal(65, CubeLevel.AreaMask(level));
        CubeLevel.Turn(level, 7);
        CubeLevel.AssertPose(cube, 0, 180, 90);
        Assert.Equal(17, CubeLevel.AreaMask(level));
        CubeLevel.Turn(level, 4);
        CubeLevel.AssertPose(cube, 270, 270, 0);
    }
}
