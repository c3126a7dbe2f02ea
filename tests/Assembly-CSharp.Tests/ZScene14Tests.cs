/*
 * Checks the Build(15) level's switch cubes: the platform moves, the moveNum1 flag that lags a
 * frame, and how that flag picks the open links and the area masks.
 */
using UnityEngine;
using Xunit;

public class ZScene14Tests : LevelTest
{
    /// <summary>
    /// Each Lower entry is its Upper entry 30 units down, and index i pairs with moveBase(i+1).
    /// </summary>
    static readonly Vector3[] Upper = { new Vector3(41, 35, 11), new Vector3(-9, 35, -9), new Vector3(41, 5, -29) };
    static readonly Vector3[] Lower = { new Vector3(41, 5, 11), new Vector3(-9, -5, -9), new Vector3(41, -25, -29) };

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EmptyCubeRefusesDoubleClickAndTap(bool onEmpty) => CheckEmptyCube(15, onEmpty);

    // changeCube1 lowers the three platforms, and only once all are there moveNum1 = 1;
    // changeCube2 raises them back, then moveNum1 = 0. The free view's mask follows.
    [Fact]
    public void ChangeCubesLowerAndRaiseThePlatforms()
    {
        Build(15);
        Transform[] bases = { Scene["moveBase1"], Scene["moveBase2"], Scene["moveBase3"] };
        for (int i = 0; i < 3; i++)
        {
            bases[i].position = Upper[i];
        }
        Engine.Step();
        // 233 and 241 differ only in bit 8 versus bit 16: lowering sets 16, and raising restores
        // 8.
        Assert.Equal(233, Agent.areaMask);

        Agent.Warp(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)).position);
        // The test allows up to 100 frames, and all three platforms must land on the Lower spots
        // within Vector3 =='s tolerance of about 1e-5.
        Assert.True(Host.StepUntil(() => bases[0].position == Lower[0] && bases[1].position == Lower[1] && bases[2].position == Lower[2], 100));
        Assert.Equal(0, Get<int>("moveNum1"));
        // moveNum1 is still 0 on the frame the last platform arrives and flips one frame later.
        Engine.Step();
        Assert.Equal(1, Get<int>("moveNum1"));
        Assert.Equal(241, Agent.areaMask);

        Agent.Warp(Host.Tile(Scene.Objects["changeCube2"], new Vector3(-8, 0, 8)).position);
        Assert.True(Host.StepUntil(() => bases[0].position == Upper[0] && bases[1].position == Upper[1] && bases[2].position == Upper[2], 100));
        Assert.Equal(1, Get<int>("moveNum1"));
        Engine.Step();
        Assert.Equal(0, Get<int>("moveNum1"));
        Assert.Equal(233, Agent.areaMask);
    }

    // The front, left and right links and the side views' mask follow moveNum1.
    [Theory]
    [InlineData(false, 489, "leftBlueOffMeshlink1M1 leftRedOffMeshlink1M1 rightBlueOffMeshLink1M0 rightBlueOffMeshLink2M0 rightRedOffMeshLink1M0")]
    [InlineData(true, 497, "frontRedOffMeshLink1M1 rightBlueOffMeshLink3M1 rightBlueOffMeshLink4M1")]
    public void MoveNum1PicksTheRoutesAndMask(bool lowered, int sideMask, string links)
    {
        Build(15);
        foreach (string road in new[] { "frontRedRoad1", "leftRedRoad1", "leftBlueRoad1", "rightRedRoad1", "rightBlueRoad1", "rightBlueRoad2", "rightBlueRoad3", "rightBlueRoad4" })
        {
            Set(road, Scene.StartTile);
        }
        foreach (string link in new[] { "frontRedOffMeshLink1M1", "leftRedOffMeshlink1M1", "leftBlueOffMeshlink1M1", "rightRedOffMeshLink1M0", "rightBlueOffMeshLink1M0", "rightBlueOffMeshLink2M0", "rightBlueOffMeshLink3M1", "rightBlueOffMeshLink4M1" })
        {
            Link(link);
        }
        if (lowered)
        {
            Press(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)), "moveNum1", 1);
        }

        // OpenLinks is asked for the front, left and right yaws (180, 270, 90), and the expected
        // names are listed alphabetically. The left M1 links are open only when the platforms are
        // not lowered.
        Assert.Equal(links, OpenLinks(180, 270, 90));
        Enter(0);
        // The side mask shows the same 8-to-16 swap: 489 when raised, 497 when lowered.
        Assert.Equal(sideMask, Agent.areaMask);
    }
}
