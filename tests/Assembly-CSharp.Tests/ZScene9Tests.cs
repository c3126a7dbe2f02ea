using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Level 13 (scene 12): the rotating base and the sliding block.
public class ZScene9Tests : LevelTest
{
    // The lever turns the base a quarter step each time, 1 -> 2 -> 3 -> 4 -> 1, with the area
    // mask of each state.
    [Fact]
    public void LeverTurnsTheBaseThroughItsFourStates()
    {
        Host.Level level = Build(12);
        Handle(new Vector3(-8, 0, -4));
        Transform cube = level["rotateBase"];
        cube.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Step(32);
        Assert.Equal(137, AreaMask());

        (int state, float pitch, int mask)[] steps = { (2, 90, 17), (3, 180, 33), (4, 270, 193), (1, 360, 137) };
        foreach ((int state, float pitch, int mask) in steps)
        {
            Turn(state);
            Assert.True(cube.rotation == Quaternion.Euler(pitch, 90, 0), cube.eulerAngles.ToString());
            Assert.Equal(mask, AreaMask());
        }
    }

    // Standing on the state's blocking tile (disRotate4 in state 4) or on a rotateTrigger tile, a
    // release on the lever plays the handle's clip and the base stays as it is.
    [Theory]
    [InlineData("disRotate1", 1)]
    [InlineData("disRotate2", 2)]
    [InlineData("disRotate3", 3)]
    [InlineData("disRotate4", 4)]
    [InlineData("rotateTrigger", 1)]
    public void LeverIsBlockedOnTheStatesTiles(string field, int state)
    {
        Host.Level level = Build(12);
        Transform handle = Handle(new Vector3(-8, 0, -4)), cube = level["rotateBase"];
        typeof(ZScene9).GetField(field).SetValue(level.Script, new[] { level.StartTile });
        Engine.Step(32);
        for (int s = 2; s <= state; s++)
        {
            Turn(s);
        }
        Quaternion before = cube.rotation;

        Host.Tap(handle);
        Engine.Step(3);

        Assert.True(handle.GetComponent<Animation>().IsPlaying("旋转把手"));
        Assert.Equal(state, Get<int>("rotateState"));
        Assert.True(cube.rotation == before);
    }

    // Standing on changeCube slides moveBase to (25,20,15); that opens the M1 links of the
    // left view.
    [Fact]
    public void ChangeCubeSlidesTheBlockAndOpensTheM1Links()
    {
        Host.Level level = Build(12);
        OffMeshLink linkM1 = Link("leftBlueOffMeshlinkM1");
        Engine.Step(32);

        WalkTo(Host.Tile(level.Objects["changeCube"], new Vector3(-8, 0, 0)));
        Assert.True(Host.StepUntil(() => level["moveBase"].position == new Vector3(25, 20, 15)));
        Enter(270);
        Assert.True(linkM1.activated);
    }
}
