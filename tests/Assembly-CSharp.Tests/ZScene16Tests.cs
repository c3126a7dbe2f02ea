/*
 * Checks the Build(11) level's two switch cubes: which platforms each one moves, the one-frame lag
 * of moveNum1 and moveNum2, and how the two flags together pick the open back, left and right
 * links and the free view's area mask.
 */
using UnityEngine;
using Xunit;

public class ZScene16Tests : LevelTest
{
    static readonly Vector3 Base1 = new Vector3(5, 30, -5), Base2 = new Vector3(15, 10, -25), Base3 = new Vector3(-5, 30, -15);

    // changeCube1 moves moveBase1 and moveBase2, and only once both are there moveNum1 = 1;
    // changeCube2 moves moveBase3, then moveNum2 = 1.
    [Fact]
    public void ChangeCubesMoveThePlatformsThenSetTheFlags()
    {
        Build(11);
        Transform base1 = Scene["moveBase1"], base2 = Scene["moveBase2"], base3 = Scene["moveBase3"];
        // Each platform starts below its target: moveBase1 and moveBase3 by 30 units, moveBase2 by
        // 20.
        base1.position = Base1 - new Vector3(0, 30, 0);
        base2.position = Base2 - new Vector3(0, 20, 0);
        base3.position = Base3 - new Vector3(0, 30, 0);

        Agent.Warp(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)).position);
        Assert.True(Host.StepUntil(() => base1.position == Base1 && base2.position == Base2, 100));
        Assert.Equal(0, Get<int>("moveNum1"));
        Engine.Step();
        Assert.Equal(1, Get<int>("moveNum1"));
        // changeCube1 leaves moveBase3 where it started.
        Assert.True(base3.position == Base3 - new Vector3(0, 30, 0));

        Agent.Warp(Host.Tile(Scene.Objects["changeCube2"], new Vector3(-8, 0, 8)).position);
        Assert.True(Host.StepUntil(() => base3.position == Base3, 100));
        Assert.Equal(0, Get<int>("moveNum2"));
        Engine.Step();
        // moveNum1 stays 1 after the second cube, so the flags only accumulate here.
        Assert.Equal((1, 1), (Get<int>("moveNum1"), Get<int>("moveNum2")));
    }

    // The back, left and right links and the free view's area mask follow moveNum1 and moveNum2.
    [Theory]
    [InlineData(false, false, 169, "backBlueOffMeshLink1NM1NM2 backBlueOffMeshLink2Nm2 rightBlueOffMeshLink1NM1")]
    [InlineData(true, false, 1201, "backBlueOffMeshLink2Nm2 backBlueOffMeshLink3M1 leftBlueOffMeshlink1M1 rightBlueOffMeshLink2M1")]
    [InlineData(false, true, 201, "backBlueOffMeshLink4M2 rightBlueOffMeshLink1NM1 rightBlueOffMeshLink3M2")]
    [InlineData(true, true, 1233, "backBlueOffMeshLink3M1 backBlueOffMeshLink4M2 leftBlueOffMeshlink1M1 rightBlueOffMeshLink2M1 rightBlueOffMeshLink3M2")]
    public void SwitchFlagsPickTheRoutesAndMask(bool press1, bool press2, int freeMask, string links)
    {
        Build(11);
        foreach (string road in new[] { "backBlueRoad1", "backBlueRoad2", "backBlueRoad3", "backBlueRoad4", "leftBlueRoad2", "rightBlueRoad1", "rightBlueRoad2", "rightBlueRoad3" })
        {
            Set(road, Scene.StartTile);
        }
        foreach (string link in new[] { "backBlueOffMeshLink1NM1NM2", "backBlueOffMeshLink2Nm2", "backBlueOffMeshLink3M1", "backBlueOffMeshLink4M2", "leftBlueOffMeshlink1M1", "rightBlueOffMeshLink1NM1", "rightBlueOffMeshLink2M1", "rightBlueOffMeshLink3M2" })
        {
            Link(link);
        }
        if (press1)
        {
            Press(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)), "moveNum1", 1);
        }
        if (press2)
        {
            Press(Host.Tile(Scene.Objects["changeCube2"], new Vector3(-8, 0, 8)), "moveNum2", 1);
        }
        Engine.Step();

        // The masks split by flag. moveNum1 adds 1024 and swaps bit 8 for 16 (169 to 1201),
        // moveNum2 swaps bit 32 for 64 (169 to 201), and both together give 1233.
        Assert.Equal(freeMask, Agent.areaMask);
        // Yaws 0, 270 and 90 ask for the back, left and right links. Links named M1 or M2 are open
        // only with that flag set, NM1 and Nm2 ones only with it clear, and the NM1NM2 one only
        // with both clear.
        Assert.Equal(links, OpenLinks(0, 270, 90));
    }
}
