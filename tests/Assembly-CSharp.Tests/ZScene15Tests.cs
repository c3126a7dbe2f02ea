using UnityEngine;
using Xunit;

public class ZScene15Tests : LevelTest
{
    Transform handle;

    // The scene with the base at state 1's pose and the handle as a tile in view.
    void BuildBase()
    {
        Build(16);
        Scene["rotateBase"].rotation = Quaternion.Euler(0, 90, 0);
        handle = Host.Tile(Scene.Objects["rotatehandle"], new Vector3(0, 0, 8));
        Engine.Step();
    }

    // A release on the handle; the steps until the turn is over (or refused).
    void Turn()
    {
        Host.Tap(handle);
        Assert.True(Host.StepUntil(() => Get<int>("rotateAllow") == 0, 300));
    }

    // Each release on the handle turns the base one quarter about x (y 90): states 1 -> 2 -> 3 ->
    // 4 -> 1, and on again from the full turn.
    [Fact]
    public void HandleTurnsTheBaseThroughItsStates()
    {
        BuildBase();
        int[] states = { 2, 3, 4, 1, 2 };
        float[] pitches = { 90, 180, 270, 360, 90 };
        for (int i = 0; i < states.Length; i++)
        {
            Turn();
            Assert.Equal(states[i], Get<int>("rotateState"));
            Assert.True(Scene["rotateBase"].rotation == Quaternion.Euler(pitches[i], 90, 0));
        }
    }

    // Standing on the state's disRotate tiles, or on rotateTrigger, the turn is refused and the
    // handle plays its clip. State 4 reads disRotate4.
    [Theory]
    [InlineData(1, "disRotate1")]
    [InlineData(2, "disRotate2")]
    [InlineData(3, "disRotate3")]
    [InlineData(4, "disRotate4")]
    [InlineData(1, "rotateTrigger")]
    public void TurnIsBlockedOnTheStatesTiles(int state, string tiles)
    {
        BuildBase();
        Set(tiles, Scene.StartTile);
        for (int i = 1; i < state; i++)
        {
            Turn();
        }
        Quaternion before = Scene["rotateBase"].rotation;

        Turn();
        Engine.Step(100);

        Assert.Equal(state, Get<int>("rotateState"));
        Assert.True(Scene["rotateBase"].rotation == before);
        Assert.True(handle.GetComponent<Animation>().IsPlaying("旋转把手"));
    }

    // Each state opens its own links in the side views, sends a tap on its SpecialPosition tile to
    // the tile's child, and sets its area mask (free view, back view).
    [Theory]
    [InlineData(1, "SpecialPosition", 193, 385, "frontRedOffMeshLink1R1 rightRedOffMeshLink2")]
    [InlineData(2, "SpecialPosition1", 1097, 1289, "frontBlueOffMeshLink1R2 rightRedOffMeshLink2")]
    [InlineData(3, "", 193, 401, "backBlueOffMeshLink1R3 leftBlueOffMeshlink1R3 rightBlueOffMeshLink1R3 rightRedOffMeshLink2")]
    [InlineData(4, "SpecialPosition2", 1121, 1313, "backRedOffMeshLink1R4 rightRedOffMeshLink1R4 rightRedOffMeshLink2")]
    public void StatePicksRoutesSpecialPositionsAndMask(int state, string special, int freeMask, int backMask, string links)
    {
        BuildBase();
        foreach (string road in new[] { "frontRedRoad1R1", "frontBlueRoad1R2", "backRedRoad1R4", "backBlueRoad1R3", "leftBlueRoad1R3", "rightRedRoad1R4", "rightRedRoad2", "rightBlueRoad1R3" })
        {
            Set(road, Scene.StartTile);
        }
        foreach (string link in new[] { "frontRedOffMeshLink1R1", "frontBlueOffMeshLink1R2", "backRedOffMeshLink1R4", "backBlueOffMeshLink1R3", "leftBlueOffMeshlink1R3", "rightRedOffMeshLink1R4", "rightRedOffMeshLink2", "rightBlueOffMeshLink1R3" })
        {
            Link(link);
        }
        for (int i = 1; i < state; i++)
        {
            Turn();
        }
        Engine.Step();
        Assert.Equal(freeMask, Agent.areaMask);

        Assert.Equal(links, OpenLinks(0, 180, 270, 90));
        Enter(0);
        Assert.Equal(backMask, Agent.areaMask);
        Host.DoubleClick();

        Rig.eulerAngles = new Vector3(40, 0, 0);
        Engine.Step(32);
        string[] tags = { "SpecialPosition", "SpecialPosition1", "SpecialPosition2" };
        for (int i = 0; i < tags.Length; i++)
        {
            Transform tile = Host.Tile(tags[i], new Vector3(-8, 0, 8 * i));
            tile.gameObject.tag = tags[i];
            Transform spot = new GameObject("spot").transform;
            spot.SetParent(tile);
            spot.position = tile.position + new Vector3(-4, 0, 0);
            Host.Tap(tile);
            Assert.True(Marker.transform.position == (tags[i] == special ? spot : tile).position + Vector3.up);
            Engine.Step(16);
        }
    }

    // Standing on changeCube1 moves moveBase1 to (10,-15,35) a unit a frame, and only then
    // moveNum1 = 1, which adds the move area (512) for good.
    [Fact]
    public void ChangeCube1MovesTheBlockThenSetsMoveNum1()
    {
        BuildBase();
        Agent.Warp(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)).position);
        Assert.True(Host.StepUntil(() => Scene["moveBase1"].position == new Vector3(10, -15, 35), 100));
        Assert.Equal(193, Agent.areaMask);
        Engine.Step();
        Assert.Equal(1, Get<int>("moveNum1"));

        Agent.Warp(Vector3.zero);
        Engine.Step();
        Assert.Equal(193 + 512, Agent.areaMask);
    }
}
