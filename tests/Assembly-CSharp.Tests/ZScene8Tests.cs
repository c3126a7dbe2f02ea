using System;
using UnityEngine;
using Xunit;

// Level 9 (scene 8): the lever turns the cube.
public class ZScene8Tests : LevelTest
{
    static void AssertPose(Transform t, float x, float y, float z) =>
        Assert.True(Math.Abs(Quaternion.Dot(t.rotation, Quaternion.Euler(x, y, z))) > 0.9999, t.eulerAngles.ToString());

    // The lever turns the cube 1 -> 2 -> 3 and back down to 1; the agent keeps to area mask 73
    // in state 3.
    [Fact]
    public void LeverTurnsTheCubeUpAndBackDown()
    {
        Host.Level level = Build(8);
        Handle(new Vector3(-8, 0, -4));
        Transform cube = level["rotateBase"];
        Engine.Step(32);

        Turn(2);
        AssertPose(cube, -90, 0, 0);
        Turn(3);
        AssertPose(cube, -90, 0, 90);
        Assert.Equal(73, AreaMask());
        Turn(2);
        AssertPose(cube, -90, 0, 0);
        Turn(1);
        AssertPose(cube, -90, 0, -90);
    }

    // Standing on a blocking tile, a release on the lever plays the handle's clip and the cube
    // stays as it is.
    [Theory]
    [InlineData("disRotate1", 0)]
    [InlineData("moveTrigger", 0)]
    [InlineData("disRotate2", 1)]
    public void LeverIsBlockedOnTheStatesTiles(string field, int turnsBefore)
    {
        Host.Level level = Build(8);
        Transform handle = Handle(new Vector3(-8, 0, -4)), cube = level["rotateBase"];
        typeof(ZScene8).GetField(field).SetValue(level.Script, new[] { level.StartTile });
        Engine.Step(32);
        if (turnsBefore == 1)
        {
            Turn(2);
        }
        Quaternion before = cube.rotation;

        Host.Tap(handle);
        Engine.Step(3);

        Assert.True(handle.GetComponent<Animation>().IsPlaying("旋转把手"));
        Assert.Equal(1 + turnsBefore, Get<int>("rotateState"));
        Assert.True(cube.rotation == before);
    }

    // Near changePoint the change cube turns to (0,270,0) and the cube moves on to state 4; the
    // lever then turns it 4 -> 5 -> 6 -> 7 -> 4, through the two gimbal-lock poses.
    [Fact]
    public void ChangePointStartsTheSecondCycle()
    {
        Host.Level level = Build(8);
        Handle(new Vector3(-8, 0, -4));
        Transform cube = level["rotateBase"], near = Host.Tile("near", new Vector3(0, 0, 12));
        level["changePoint"].position = new Vector3(0, 0, 16);
        Engine.Step(32);

        Host.Tap(near);
        Assert.True(Host.StepUntil(() => Get<int>("rotateState") == 4));
        Assert.False(level.Objects["changePoint"].activeSelf);
        Assert.True(Vector3.Distance(level["changeCube"].eulerAngles, new Vector3(0, 270, 0)) < 0.5f);

        Turn(5);
        AssertPose(cube, 0, 0, -90);
        Turn(6);
        AssertPose(cube, 90, 90, 0);
        Assert.Equal(65, AreaMask());
        Turn(7);
        AssertPose(cube, 0, 180, 90);
        Assert.Equal(17, AreaMask());
        Turn(4);
        AssertPose(cube, 270, 270, 0);
    }
}
