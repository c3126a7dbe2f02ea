using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Level 11 (scene 10): the sliding platforms.
public class ZScene85Tests : LevelTest
{
    // Front view: with moveNum1 at 0 the blue link is open and the blue road walks from a floor
    // on layer 11; once changeCube1 has set moveNum1 the red link is open instead and the red
    // road walks from layer 10.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FrontViewRoutesFollowMoveNum1(bool moveNum1)
    {
        Host.Level level = Build(10);
        ZScene85 script = (ZScene85)level.Script;
        int layer = moveNum1 ? 10 : 11;
        Transform road = moveNum1 ? Host.Tile(level.Objects["changeCube1"], new Vector3(-8, 0, 0), 10) : Host.Tile("road", new Vector3(-8, 0, 0), 11);
        Transform[] ray = { Host.Tile("ray", new Vector3(-8, 0, -8), layer) };
        OffMeshLink blueLink = Link("frontBlueOffMeshlinkNotM1"), redLink = Link("frontRedOffMeshlinkM1");
        if (moveNum1)
        {
            (script.frontRedRoadM1, script.frontRedRayM1, script.allFrontRedRood) = (new[] { road }, ray, new[] { road, ray[0] });
        }
        else
        {
            (script.frontBlueRoadNotM1, script.frontBlueRayNotM1, script.allFrontBlueRood) = (new[] { road }, ray, new[] { road, ray[0] });
        }
        level.Player.position = road.position;
        if (moveNum1)
        {
            Assert.True(Host.StepUntil(() => level["moveBase1"].position == new Vector3(10, 10, 0)));
        }

        Enter(180);
        Assert.True(Rig.position == new Vector3(10, 10, 70));
        Engine.Step(32);
        Assert.Equal((!moveNum1, moveNum1), (blueLink.activated, redLink.activated));
        WalkTo(ray[0]);
    }

    // changeCube2 lifts moveBase2 and lowers moveBase3 (moveNum2 = 1), changeCube1 brings
    // moveBase1 to (10,10,0) (moveNum1 = 1), changeCube3 swaps the two back (moveNum2 = 0); the
    // area mask follows the pair (moveNum1, moveNum2).
    [Fact]
    public void ChangeCubesMoveThePlatformsAndTheAreaMask()
    {
        Host.Level level = Build(10);
        Transform base1 = level["moveBase1"], base2 = level["moveBase2"], base3 = level["moveBase3"];
        Engine.Step(32);
        Assert.Equal(201, AreaMask());

        WalkTo(Host.Tile(level.Objects["changeCube2"], new Vector3(-8, 0, 0)));
        Assert.True(Host.StepUntil(() => base2.position == new Vector3(-15, 10, 20) && base3.position == new Vector3(-30, 0, 5)));
        Assert.Equal(169, AreaMask());

        WalkTo(Host.Tile(level.Objects["changeCube1"], new Vector3(0, 0, 8)));
        Assert.True(Host.StepUntil(() => base1.position == new Vector3(10, 10, 0)));
        Assert.Equal(177, AreaMask());

        WalkTo(Host.Tile(level.Objects["changeCube3"], new Vector3(-8, 0, 8)));
        Assert.True(Host.StepUntil(() => base2.position == new Vector3(-15, 0, 20) && base3.position == new Vector3(-30, 10, 5)));
        Assert.Equal(209, AreaMask());
    }
}
