using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Scenes of the side-view levels ZScene10, ZScene11 and ZScene12, built on Host.BuildLevel.
public static class SideLevel
{
    public static void Set(Host.Level level, string field, params Transform[] items)
        => level.Script.GetType().GetField(field).SetValue(level.Script, items);

    // A link under AllOffMeshLinkFather, so that the free view closes it.
    public static OffMeshLink Link(Host.Level level, string field)
    {
        GameObject o = new GameObject(field);
        o.transform.SetParent(level["AllOffMeshLinkFather"]);
        Set(level, field, o.transform);
        return o.AddComponent<OffMeshLink>();
    }

    // Double-clicks with the rig's yaw in a side's range and waits until the rig has glided to
    // that side's pose and taps are let through again.
    public static void EnterSide(Host.Level level, Vector3 pose, float poseYaw)
    {
        Host.DoubleClick();
        Assert.Equal(256, level["playerCamera"].GetComponent<Camera>().cullingMask);
        Transform rig = level.Rig.transform;
        Assert.True(rig.position != pose);
        Assert.True(Host.StepUntil(() => rig.position == pose && rig.eulerAngles == new Vector3(0, poseYaw, 0)));
        Engine.Step(32);
    }

    // The player stands on the side's road; the road opens its link, a tap on the ray tile walks
    // the player there once the floor is on the route's layer (10 red, 11 blue; the other colour
    // is refused), and a second double click restores the free pose.
    public static void Route(int scene, float yaw, Vector3 pose, float poseYaw, string road, string link, string ray, int layer)
    {
        Host.Level level = Host.BuildLevel(scene);
        Transform rig = level.Rig.transform;
        rig.eulerAngles = new Vector3(40, yaw, 0);
        level.StartTile.gameObject.layer = 21 - layer;
        Set(level, road, level.StartTile);
        OffMeshLink opened = Link(level, link);
        Transform target = Host.Tile("rayTile", new Vector3(0, 0, 8), layer);
        Set(level, ray, target);
        Engine.Step();
        Assert.False(opened.activated);
        (Vector3 freePosition, Vector3 freeAngles) = (rig.position, rig.eulerAngles);

        EnterSide(level, pose, poseYaw);
        Assert.True(opened.activated);
        Host.Tap(target);
        Assert.False(level.Objects["sanjiao"].activeSelf);
        level.StartTile.gameObject.layer = layer;
        Engine.Step(20);
        Host.Tap(target);
        Assert.True(level.Objects["sanjiao"].activeSelf);
        Assert.True(Host.StepUntil(() => level.Player.position == target.position));

        Host.DoubleClick();
        Assert.Equal(-1, level["playerCamera"].GetComponent<Camera>().cullingMask);
        Assert.True(rig.position == freePosition && rig.eulerAngles == freeAngles);
    }
}

public class ZScene11Tests : GameTest
{
    [Fact]
    public void LeftViewOpensTheRedLinkAndWalksTheRedRoad()
    {
        SideLevel.Route(9, 270, new Vector3(70, 0, 0), 270, "leftRedRoad1", "leftRedOffMeshlink1", "leftRedRay1", 10);
    }
}
