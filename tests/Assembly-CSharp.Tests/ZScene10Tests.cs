/*
 * Drives the Build(13) level's three switch tiles by warping the agent onto each one. It checks
 * the platform moves, the agent's area-mask bits and the M2 link.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class ZScene10Tests : LevelTest
{
    [Fact]
    public void SwitchTilesSlideThePlatformsAndSetTheAreaMaskAndM2Links()
    {
        Build(13);
        Host.Level level = Scene;
        NavMeshAgent agent = level.Player.GetComponent<NavMeshAgent>();
        Transform base1 = level["moveBase1"], base2 = level["moveBase2"];
        base1.position = new Vector3(-5, 5, 25);
        base2.position = new Vector3(-5, 0, -25);
        Transform cube1 = Host.Tile(level.Objects["changeCube1"], new Vector3(-8, 0, 0));
        Transform cube2 = Host.Tile(level.Objects["changeCube2"], new Vector3(-16, 0, 0));
        Transform cube3 = Host.Tile(level.Objects["changeCube3"], new Vector3(-24, 0, 0));
        OffMeshLink m2 = Link("backRedOffMeshLinkM2");
        Engine.Step();
        // Bits 8 and 32 start set. changeCube1 swaps 8 for 16 and drops moveBase1 by 10, and
        // changeCube2 swaps it back. changeCube3 swaps 32 for 64 and moves moveBase2 10 along −z.
        Assert.Equal(1 + 128 + 8 + 32, agent.areaMask);

        agent.Warp(cube1.position);
        Assert.True(Host.StepUntil(() => agent.areaMask == 1 + 128 + 16 + 32, 30));
        Assert.True(base1.position == new Vector3(-5, -5, 25));
        agent.Warp(cube2.position);
        Assert.True(Host.StepUntil(() => agent.areaMask == 1 + 128 + 8 + 32, 30));
        Assert.True(base1.position == new Vector3(-5, 5, 25));

        // The M2 link is checked after Enter(0), so it is seen to switch on only with changeCube3.
        Enter(0);
        Assert.False(m2.activated);
        agent.Warp(cube3.position);
        Assert.True(Host.StepUntil(() => agent.areaMask == 1 + 128 + 8 + 64, 30));
        Assert.True(base2.position == new Vector3(-5, 0, -35));
        Assert.True(m2.activated);
    }
}
