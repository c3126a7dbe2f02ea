using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Helpers for the levels whose script sits on the camera rig (ZScene13 to ZScene16).
public abstract class LevelTest : GameTest
{
    protected Host.Level Scene;

    protected Transform Rig => Scene.Rig.transform;
    protected NavMeshAgent Agent => Scene.Player.GetComponent<NavMeshAgent>();
    protected Camera View => Scene.Objects["playerCamera"].GetComponent<Camera>();
    protected GameObject Marker => Scene.Objects["sanjiao"];

    protected void Build(int scene) => Scene = Host.BuildLevel(scene);

    protected T Get<T>(string field) => (T)Scene.Script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Scene.Script);

    protected void Set(string field, params Transform[] items) => Scene.Script.GetType().GetField(field).SetValue(Scene.Script, items);

    // A link under AllOffMeshLinkFather (so the free view closes it), put in the named array.
    protected OffMeshLink Link(string field)
    {
        GameObject o = new GameObject(field);
        o.transform.SetParent(Scene["AllOffMeshLinkFather"]);
        Set(field, o.transform);
        return o.AddComponent<OffMeshLink>();
    }

    // Double-clicks (aimed at the sky) with the rig at the given yaw and steps until the rig's
    // pose holds still.
    protected void Enter(float yaw)
    {
        Rig.eulerAngles = new Vector3(40, yaw, 0);
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height, 0);
        Host.DoubleClick();
        Assert.True(Host.StepUntil(() =>
        {
            Vector3 p = Rig.position, e = Rig.eulerAngles;
            Engine.Step();
            return Rig.position == p && Rig.eulerAngles == e;
        }));
    }

    // Enters each side in turn (by yaw) and lists the links open in it, by name.
    protected string OpenLinks(params float[] yaws)
    {
        List<string> open = new List<string>();
        foreach (float yaw in yaws)
        {
            Enter(yaw);
            open.AddRange(Scene["AllOffMeshLinkFather"].GetComponentsInChildren<OffMeshLink>().Where(l => l.activated).Select(l => l.name));
            Host.DoubleClick();
        }
        return string.Join(" ", open.OrderBy(n => n, StringComparer.Ordinal));
    }

    // Puts the player on the switch tile until the flag reads the value, then back on the start.
    protected void Press(Transform cube, string flag, int value)
    {
        Agent.Warp(cube.position);
        Assert.True(Host.StepUntil(() => Get<int>(flag) == value, 100));
        Agent.Warp(Vector3.zero);
    }

    // On an emptyCube tile a tap (after the tap gate) and a double click do nothing; off it they
    // walk and enter a view.
    protected void CheckEmptyCube(int scene, bool onEmpty)
    {
        Build(scene);
        if (onEmpty)
        {
            Set("emptyCube", Scene.StartTile);
        }
        Engine.Step(40);

        Host.Tap(Host.Tile("other", new Vector3(0, 0, 8)));
        Engine.Step(5);
        Assert.Equal(!onEmpty, Marker.activeSelf);
        Assert.Equal(onEmpty, Scene.Player.position == Vector3.zero);
        Host.DoubleClick();
        Assert.Equal(onEmpty ? -1 : 256, View.cullingMask);
    }

    // Views: the double click glides the rig to the side's pose with cullingMask 256; on the road
    // (floor of the given layer) the link opens and a tap on the ray tile walks the player there;
    // a second double click restores the free pose and cullingMask -1.
    protected void CheckViews(int scene, float yaw, Vector3 position, Vector3 angles, string road, string link, string ray, int layer)
    {
        Build(scene);
        Scene.StartTile.gameObject.layer = layer;
        Set(road, Scene.StartTile);
        OffMeshLink opened = Link(link);
        Transform target = Host.Tile("ray", new Vector3(0, 0, yaw == 0 ? -8 : 8), layer);
        Set(ray, target);
        Rig.eulerAngles = new Vector3(40, yaw, 0);
        Vector3 freePosition = Rig.position, freeAngles = Rig.eulerAngles;
        Engine.Step();
        Assert.False(opened.activated);

        Host.DoubleClick();
        Assert.Equal(256, View.cullingMask);
        Assert.True(Host.StepUntil(() => Rig.position == position && Rig.eulerAngles == angles, 400));
        Engine.Step(32);
        Assert.True(opened.activated);
        Host.Tap(target);
        Assert.True(Marker.activeSelf);
        Assert.True(Host.StepUntil(() => Scene.Player.position == target.position));

        Host.DoubleClick();
        Assert.True(Rig.position == freePosition && Rig.eulerAngles == freeAngles);
        Assert.Equal(-1, View.cullingMask);
    }
}

public class ZScene16Tests : LevelTest
{
    static readonly Vector3 Base1 = new Vector3(5, 30, -5), Base2 = new Vector3(15, 10, -25), Base3 = new Vector3(-5, 30, -15);

    [Fact]
    public void Views() => CheckViews(11, 180, new Vector3(0, 5, 100), new Vector3(0, 180, 0), "frontRedRoad1", "frontRedOffMeshLink1", "frontRedRay1", 10);

    // changeCube1 moves moveBase1 and moveBase2, and only once both are there moveNum1 = 1;
    // changeCube2 moves moveBase3, then moveNum2 = 1.
    [Fact]
    public void ChangeCubesMoveThePlatformsThenSetTheFlags()
    {
        Build(11);
        Transform base1 = Scene["moveBase1"], base2 = Scene["moveBase2"], base3 = Scene["moveBase3"];
        base1.position = Base1 - new Vector3(0, 30, 0);
        base2.position = Base2 - new Vector3(0, 20, 0);
        base3.position = Base3 - new Vector3(0, 30, 0);

        Agent.Warp(Host.Tile(Scene.Objects["changeCube1"], new Vector3(-8, 0, 0)).position);
        Assert.True(Host.StepUntil(() => base1.position == Base1 && base2.position == Base2, 100));
        Assert.Equal(0, Get<int>("moveNum1"));
        Engine.Step();
        Assert.Equal(1, Get<int>("moveNum1"));
        Assert.True(base3.position == Base3 - new Vector3(0, 30, 0));

        Agent.Warp(Host.Tile(Scene.Objects["changeCube2"], new Vector3(-8, 0, 8)).position);
        Assert.True(Host.StepUntil(() => base3.position == Base3, 100));
        Assert.Equal(0, Get<int>("moveNum2"));
        Engine.Step();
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

        Assert.Equal(freeMask, Agent.areaMask);
        Assert.Equal(links, OpenLinks(0, 270, 90));
    }
}
