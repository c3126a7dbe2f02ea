using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Levels 6-8 (scenes 5, 6, 7: ZScene5, ZScene6, ZScene7): the rotating base that a release on
// its handle turns, and the routes that follow its state.
public class RotatingBaseLevelsTests : LevelTest
{
    int State => Get<int>("rotateState");

    // Scene N with the base in state 1's pose and the handle a layer-1 tile, after the tap gate.
    void BuildBase(int scene)
    {
        Build(scene)["rotateBase"].rotation = Quaternion.Euler(scene == 7 ? 0 : -90, 0, 0);
        Handle(new Vector3(8, 0, -8));
        Engine.Step(32);
    }

    // A release on the handle after a long press, so that the free view does not also walk the
    // player there (the handle's release needs no tap gate).
    void PressHandle()
    {
        Host.Aim(Scene["rotatehandle"]);
        Input.SetMouseButton(0, true);
        Engine.Step(40);
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    void Turn()
    {
        int state = State;
        PressHandle();
        Assert.True(Host.StepUntil(() => State != state));
    }

    // Routes that follow the base's state (ZScene6's left route in states 2 and 4, its right
    // route of state 1, ZScene7's second front route in state 3 only).
    [Theory]
    [InlineData(6, 0, 270f, 70f, 25f, 0f, "leftRedRoad", "leftRedRay", "leftOffMeshlink", 121, false)]
    [InlineData(6, 1, 270f, 70f, 25f, 0f, "leftRedRoad", "leftRedRay", "leftOffMeshlink", 121, true)]
    [InlineData(6, 0, 90f, -70f, 25f, 0f, "rightRedRoad1", "rightRedRay1", "rightOffMeshlink1", 121, true)]
    [InlineData(7, 2, 180f, 0f, 20f, 70f, "frontRedRoad1", "frontRedRay1", "frontOffMeshlink1", 33, true)]
    [InlineData(7, 0, 180f, 0f, 20f, 70f, "frontRedRoad1", "frontRedRay1", "frontOffMeshlink1", 9, false)]
    public void SideViewGlidesOpensItsRouteAndDoubleClickRestores(int scene, int turns, float yaw, float x, float y, float z, string road, string ray, string link, int mask, bool open)
    {
        BuildBase(scene);
        for (int i = 0; i < turns; i++)
        {
            Turn();
        }
        Scene.StartTile.gameObject.layer = 10;
        Transform rayTile = Host.Tile("rayTile", new Vector3(-8, 0, 8));
        OffMeshLink offMeshLink = Link(link);
        Set(road, Scene.StartTile);
        Set(ray, rayTile);
        Rig.eulerAngles = new Vector3(40, yaw, 0);
        Engine.Step();
        Assert.False(offMeshLink.activated);

        DoubleClick();
        Engine.Step(60);

        Assert.True(Rig.position == new Vector3(x, y, z) && Rig.eulerAngles == new Vector3(0, yaw, 0));
        Assert.Equal(256, View.cullingMask);
        Assert.Equal(mask, Agent.areaMask);
        Assert.Equal(open, offMeshLink.activated);
        Host.Tap(rayTile);
        Assert.Equal(open, Host.StepUntil(() => Scene.Player.position == rayTile.position, 300));

        DoubleClick();

        Assert.True(Rig.position == new Vector3(0, 30, -30) && Rig.eulerAngles == new Vector3(40, yaw, 0));
        Assert.Equal(-1, View.cullingMask);
    }

    // ZScene7's area mask follows the state: 9, 17, 33, 65 (states 1 to 4).
    [Theory]
    [InlineData(5, -90f, 0f, new[] { 121, 121, 121, 121 })]
    [InlineData(6, -90f, 0f, new[] { 121, 121, 121, 121 })]
    [InlineData(7, 0f, 360f, new[] { 17, 33, 65, 9 })]
    public void ReleaseOnTheHandleTurnsTheBaseOneQuarterStep(int scene, float pitch, float fullTurn, int[] masks)
    {
        BuildBase(scene);
        Transform rotateBase = Scene["rotateBase"];

        for (int step = 1; step <= 4; step++)
        {
            PressHandle();
            Assert.True(Host.StepUntil(() => rotateBase.rotation == Quaternion.Euler(pitch, 0, step == 4 ? fullTurn : 90 * step)));
            Engine.Step(20);

            Assert.Equal(step % 4 + 1, State);
            Assert.True(rotateBase.rotation == Quaternion.Euler(pitch, 0, step == 4 ? fullTurn : 90 * step));
            Assert.Equal(masks[step - 1], Agent.areaMask);
        }
    }

    [Theory]
    [InlineData(5, "disRotate1", 1)]
    [InlineData(6, "disRotate2", 2)]
    [InlineData(7, "disRotate3", 3)]
    [InlineData(5, "moveTrigger", 4)]
    [InlineData(6, "moveTrigger", 1)]
    [InlineData(7, "moveTrigger", 2)]
    public void StandingOnTheStatesTilesBlocksTheTurn(int scene, string field, int state)
    {
        BuildBase(scene);
        for (int i = 1; i < state; i++)
        {
            Turn();
        }
        Set(field, Scene.StartTile);
        Quaternion before = Scene["rotateBase"].rotation;

        PressHandle();
        Engine.Step(100);

        Assert.True(Scene.Objects["rotatehandle"].GetComponent<Animation>().IsPlaying("旋转把手"));
        Assert.True(Scene["rotateBase"].rotation == before);
        Assert.Equal(state, State);
    }

    // In state 4 the turn is blocked on disRotate4, the state's own tiles, not on disRotate1.
    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void StateFourTurnIsBlockedOnDisRotate4(int scene) => StandingOnTheStatesTilesBlocksTheTurn(scene, "disRotate4", 4);

    // The marker whitens on backSpecial in states 2 and 4 (red, from the layer-10 tile, in 1 and 3).
    [Theory]
    [InlineData(0, 229)]
    [InlineData(1, 212)]
    public void ZScene5BackSpecialTileWhitensInStatesTwoAndFour(int turns, int red)
    {
        BuildBase(5);
        for (int i = 0; i < turns; i++)
        {
            Turn();
        }
        Scene.StartTile.gameObject.layer = 10;
        Set("backRedRoad", Scene.StartTile);
        Set("backSpecial", Scene.StartTile);

        DoubleClick();
        Engine.Step(60);

        Assert.Equal(red / 255f, Scene.Player.Find("Line001").GetComponent<MeshRenderer>().material.color.r);
    }

    // The right view whitens the marker off rightRedRoad, not off rightSpecial.
    [Theory]
    [InlineData(true, 229)]
    [InlineData(false, 212)]
    public void ZScene5RightViewKeepsTheMarkerRedOnlyOnItsRedRoad(bool onRoad, int red)
    {
        BuildBase(5);
        Scene.StartTile.gameObject.layer = 10;
        if (onRoad)
        {
            Set("rightRedRoad", Scene.StartTile);
        }

        Enter(90);

        Assert.Equal(red / 255f, Scene.Player.Find("Line001").GetComponent<MeshRenderer>().material.color.r);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(3, true)]
    public void ZScene6SpecialPositionTileLeadsToItsFirstChildInStateFour(int turns, bool toChild)
    {
        BuildBase(6);
        Transform special = Host.Tile("special", new Vector3(-8, 0, 8));
        special.tag = "SpecialPosition";
        Transform child = new GameObject("child").transform;
        child.SetParent(special);
        child.position = new Vector3(-8, 0, 12);
        for (int i = 0; i < turns; i++)
        {
            Turn();
        }

        Host.Tap(special);

        Assert.True(Agent.destination == (toChild ? child.position : special.position));
    }
}
