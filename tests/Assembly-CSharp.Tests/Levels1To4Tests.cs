using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// JiaoChen1, ZScene1, ZScene2 and ZScene4 (scenes 1 to 4).
public class Levels1To4Tests : GameTest
{
    static void SetArray(Host.Level level, string field, params Transform[] items) =>
        level.Script.GetType().GetField(field).SetValue(level.Script, items);

    // Aims the mouse at the tile the player stands on (so the first release is a tap there) and
    // double-clicks.
    static void DoubleClickOn(Transform tile)
    {
        Host.Aim(tile);
        Host.DoubleClick();
    }

    // Turns the rig by the yaw and gives the side one route: the player's start tile as its road
    // (floor on the given layer), a ray tile next to it, and a link under AllOffMeshLinkFather.
    static (Transform rayTile, OffMeshLink link) Route(Host.Level level, float yaw, string road, string ray, string links, int floor = 10)
    {
        level.Rig.transform.RotateAround(Vector3.zero, Vector3.up, yaw);
        level.StartTile.gameObject.layer = floor;
        Transform rayTile = Host.Tile("rayTile", new Vector3(-4, 0, 0));
        OffMeshLink link = new GameObject("link").AddComponent<OffMeshLink>();
        link.transform.SetParent(level["AllOffMeshLinkFather"]);
        SetArray(level, road, level.StartTile);
        SetArray(level, ray, rayTile);
        SetArray(level, links, link.transform);
        return (rayTile, link);
    }

    [Theory]
    [InlineData(1, 90, "rightRedRoad", "rightRedRay", "rightOffMeshlink", -50, 15, 0, 57)]
    [InlineData(2, 270, "leftRedRoad", "leftRedRay", "leftOffMeshlink", 50, 15, 0, 89)]
    [InlineData(3, 330, "backRedRoad", "backRedRay", "backOffMeshlink", 0, 10, -50, 121)]
    [InlineData(4, 180, "frontRedRoad", "frontRedRay", "frontOffMeshlink", 0, 28, 80, 121)]
    [InlineData(4, 180, "frontRedRoad1", "fronRedRay1", "frontOffMeshlink1", 0, 28, 80, 121)]
    public void ViewGlidesToItsSideWalksItsRoadAndReturns(int scene, float yaw, string road, string ray, string links, float x, float y, float z, int areaMask)
    {
        Host.Level level = Host.BuildLevel(scene);
        (Transform rayTile, OffMeshLink link) = Route(level, yaw, road, ray, links);
        Transform rig = level.Rig.transform;
        Vector3 freePosition = rig.position, freeAngles = rig.eulerAngles;
        Camera camera = level.Objects["playerCamera"].GetComponent<Camera>();
        NavMeshAgent agent = level.Player.GetComponent<NavMeshAgent>();
        Engine.Step();
        Assert.False(link.activated);

        DoubleClickOn(level.StartTile);
        Assert.Equal(256, camera.cullingMask);
        Assert.True(Host.StepUntil(() => rig.position == new Vector3(x, y, z) && rig.eulerAngles == new Vector3(0, (float)System.Math.Round(yaw / 90) * 90 % 360, 0)));
        Engine.Step(32);
        Assert.True(link.activated);
        Assert.Equal(areaMask, agent.areaMask);

        Host.Tap(rayTile);
        Assert.Equal(rayTile.position, agent.destination);
        Assert.True(Host.StepUntil(() => level.Player.position == rayTile.position));

        DoubleClickOn(rayTile);
        Assert.Equal(-1, camera.cullingMask);
        Assert.True(rig.position == freePosition && rig.eulerAngles == freeAngles);
    }

    // Off a red floor (layer 9) the side view opens the links but refuses the tap on the ray tile.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void SideViewTapNeedsARedFloor(int scene)
    {
        Host.Level level = Host.BuildLevel(scene);
        (Transform rayTile, OffMeshLink link) = Route(level, 180, "frontRedRoad", "frontRedRay", "frontOffMeshlink", floor: 9);
        Engine.Step();
        DoubleClickOn(level.StartTile);
        Engine.Step(100);

        Host.Tap(rayTile);
        Engine.Step(10);
        Assert.True(link.activated);
        Assert.Equal(level.StartTile.position, level.Player.position);
    }

    static readonly string[] Hints = { "firstTxt", "secondTxt", "thirdTxt", "forthTxt", "fifthTxt", "sixthTxt", "image" };

    static string Shown(Host.Level level) => string.Join(" ", Hints.Where(n => level.Objects[n].activeSelf));

    static bool Played(Host.Level level, string field, string clip) => level.Objects[field].GetComponent<Animation>().IsPlaying(clip);

    // firstCube (red) is the front view's road and secondCube its ray tile, next to each other.
    [Fact]
    public void TutorialHintsStepFromOneToFive()
    {
        Host.Level level = Host.BuildLevel(1);
        foreach (string hint in Hints)
        {
            level.Objects[hint].SetActive(false);
        }
        Transform firstCube = Host.Tile(level.Objects["firstCube"], new Vector3(-4, 0, 0), 10);
        Transform secondCube = Host.Tile(level.Objects["secondCube"], new Vector3(-8, 0, 0));
        SetArray(level, "frontRedRoad", firstCube);
        SetArray(level, "frontRedRay", secondCube);
        Transform rig = level.Rig.transform;

        Engine.Step(32);
        Assert.Equal("firstTxt", Shown(level));
        Assert.True(Played(level, "firstCube", "cubeFlash"));

        Host.Tap(firstCube);
        Assert.True(Host.StepUntil(() => level.Player.position == firstCube.position));
        Assert.Equal("secondTxt image", Shown(level));
        Assert.True(Played(level, "image", "挪动屏幕"));

        // A one-finger drag turns the rig half round, to face the front.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved });
        Input.SetAxis("Mouse X", 72);
        Engine.Step();
        Input.SetTouches();
        Input.SetAxis("Mouse X", 0);
        Engine.Step(2);
        Assert.InRange(rig.eulerAngles.y, 160, 200);
        Assert.Equal("thirdTxt image", Shown(level));
        Assert.True(Played(level, "image", "双击"));

        DoubleClickOn(firstCube);
        Engine.Step();
        Assert.Equal("forthTxt", Shown(level));
        Assert.True(Played(level, "secondCube", "cubeFlash"));

        Assert.True(Host.StepUntil(() => rig.position == new Vector3(0, 15, 50) && rig.eulerAngles == new Vector3(0, 180, 0)));
        Engine.Step(32);
        Host.Tap(secondCube);
        Assert.True(Host.StepUntil(() => level.Player.position == secondCube.position));
        Assert.Equal("fifthTxt image", Shown(level));

        DoubleClickOn(secondCube);
        Engine.Step();
        Assert.Equal("sixthTxt", Shown(level));
        Assert.True(Played(level, "finalTarget", "终点"));
    }
}
