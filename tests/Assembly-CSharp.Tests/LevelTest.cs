using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Helpers for the level tests: the level script sits on the camera rig.
public abstract class LevelTest : GameTest
{
    protected Host.Level Scene;

    protected Transform Rig => Scene.Rig.transform;
    protected NavMeshAgent Agent => Scene.Player.GetComponent<NavMeshAgent>();
    protected Camera View => Scene.Objects["playerCamera"].GetComponent<Camera>();
    protected GameObject Marker => Scene.Objects["sanjiao"];

    protected Host.Level Build(int scene)
    {
        Scene = Host.BuildLevel(scene);
        if (Scene.Objects.TryGetValue("changePoint", out GameObject changePoint))
        {
            // ZScene8 turns its cube when the player comes within 5 units of changePoint.
            changePoint.transform.position = new Vector3(0, 0, 40);
        }
        return Scene;
    }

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

    // A double click aimed above every tile, so its first release walks nowhere.
    protected static void DoubleClick()
    {
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height, 0);
        Host.DoubleClick();
    }

    // Double-clicks (aimed at the sky) with the rig at the given yaw and steps until the rig's
    // pose holds still.
    protected void Enter(float yaw)
    {
        Rig.eulerAngles = new Vector3(40, yaw, 0);
        DoubleClick();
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

    // The lever: rotatehandle as a tile on layer 1, the only layer the handle's cast sees.
    protected Transform Handle(Vector3 position) => Host.Tile(Scene.Objects["rotatehandle"], position, 1);

    // A release on the lever, then frames until the turn has ended in the given state.
    protected void Turn(int state)
    {
        Host.Tap(Scene["rotatehandle"]);
        Assert.True(Host.StepUntil(() => Get<int>("rotateState") == state), "no state " + state);
    }

    // The scripts set the mask at the top of Update, from the state (or moveNum, set a frame
    // after the platform arrives) of the frame before.
    protected int AreaMask()
    {
        Engine.Step(2);
        return Agent.areaMask;
    }

    // A tap on the tile, then frames until the player stands at it.
    protected void WalkTo(Transform tile)
    {
        Host.Tap(tile);
        Assert.True(Host.StepUntil(() => Scene.Player.position == tile.position), Scene.Player.position.ToString());
    }

    // Views: a double click with the rig's yaw in the side's range draws only layer 8 and glides
    // the rig to the side's pose, where the agent keeps to the side's area mask (-1 where the
    // script sets none); standing on the side's road opens its link, and the player stays there;
    // a tap on the ray tile is refused while the floor is the other colour and, once it is the
    // route's (10 red, 11 blue), walks the player there across the link (its far end off the
    // straight way); a second double click draws every layer and restores the
    // free pose, and the free view closes the link again.
    protected void CheckViews(int scene, float yaw, Vector3 position, float poseYaw, string road, string link, string ray, int layer, int areaMask)
    {
        Build(scene);
        Scene.StartTile.gameObject.layer = 21 - layer;
        Set(road, Scene.StartTile);
        OffMeshLink opened = Link(link);
        opened.startTransform = Scene.StartTile;
        opened.endTransform = new GameObject("end").transform;
        opened.endTransform.position = Quaternion.Euler(0, poseYaw, 0) * new Vector3(3, 0, 1.5f);
        Transform target = Host.Tile("ray", Quaternion.Euler(0, poseYaw, 0) * new Vector3(4, 0, 0), layer);
        Set(ray, target);
        Rig.eulerAngles = new Vector3(40, yaw, 0);
        Vector3 freePosition = Rig.position, freeAngles = Rig.eulerAngles;
        Engine.Step();
        Assert.False(opened.activated);

        DoubleClick();
        Assert.Equal(256, View.cullingMask);
        Assert.True(Host.StepUntil(() => Rig.position == position && Rig.eulerAngles == new Vector3(0, poseYaw, 0), 400));
        Engine.Step(32);
        Assert.Equal(areaMask, Agent.areaMask);
        Assert.True(opened.activated);
        Assert.Equal(Scene.StartTile.position, Scene.Player.position);
        Host.Tap(target);
        Assert.False(Marker.activeSelf);
        Scene.StartTile.gameObject.layer = layer;
        Engine.Step(20);
        Host.Tap(target);
        Assert.True(Marker.activeSelf);
        bool crossed = false;
        Assert.True(Host.StepUntil(() => (crossed |= Vector3.Distance(Scene.Player.position, opened.endTransform.position) < 0.1f) && Scene.Player.position == target.position));

        Engine.Step(20);
        Host.DoubleClick();
        Assert.True(Rig.position == freePosition && Rig.eulerAngles == freeAngles);
        Assert.Equal(-1, View.cullingMask);
        Engine.Step();
        Assert.False(opened.activated);
    }
}
