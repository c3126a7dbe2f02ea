using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Level 13 (scene 12). Scene helpers: CubeLevel in ZScene8Tests.cs.
public class ZScene9Tests : GameTest
{
    // The lever turns the base a quarter step each time, 1 -> 2 -> 3 -> 4 -> 1, with the area
    // mask of each state.
    [Fact]
    public void LeverTurnsTheBaseThroughItsFourStates()
    {
        Host.Level level = CubeLevel.Build(12);
        CubeLevel.Handle(level);
        Transform cube = level["rotateBase"];
        cube.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Step(32);
        Assert.Equal(137, CubeLevel.AreaMask(level));

        (int state, float pitch, int mask)[] steps = { (2, 90, 17), (3, 180, 33), (4, 270, 193), (1, 360, 137) };
        foreach ((int state, float pitch, int mask) in steps)
        {
            CubeLevel.Turn(level, state);
            Assert.True(cube.rotation == Quaternion.Euler(pitch, 90, 0), cube.eulerAngles.ToString());
            Assert.Equal(mask, CubeLevel.AreaMask(level));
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
        Host.Level level = CubeLevel.Build(12);
        Transform handle = CubeLevel.Handle(level), cube = level["rotateBase"];
        typeof(ZScene9).GetField(field).SetValue(level.Script, new[] { level.StartTile });
        Engine.Step(32);
        for (int s = 2; s <= state; s++)
        {
            CubeLevel.Turn(level, s);
        }
        Quaternion before = cube.rotation;

        Host.Tap(handle);
        Engine.Step(3);

        Assert.True(handle.GetComponent<Animation>().IsPlaying("旋转把手"));
        Assert.Equal(state, CubeLevel.Private(level, "rotateState"));
        Assert.True(cube.rotation == before);
    }

    // Standing on changeCube slides moveBase to (25,20,15); that opens the M1 links of the
    // left view.
    [Fact]
    public void ChangeCubeSlidesTheBlockAndOpensTheM1Links()
    {
        Host.Level level = CubeLevel.Build(12);
        ZScene9 script = (ZScene9)level.Script;
        OffMeshLink linkM1 = CubeLevel.Link(level, "leftLinkM1");
        script.leftBlueOffMeshlinkM1 = new[] { linkM1.transform };
        Engine.Step(32);

        CubeLevel.WalkTo(level, Host.Tile(level.Objects["changeCube"], new Vector3(-8, 0, 0)));
        Assert.True(Host.StepUntil(() => level["moveBase"].position == new Vector3(25, 20, 15)));
        CubeLevel.EnterView(level, 270, new Vector3(70, 30, 0), new Vector3(0, 270, 0));
        Assert.True(linkM1.activated);
    }
}
