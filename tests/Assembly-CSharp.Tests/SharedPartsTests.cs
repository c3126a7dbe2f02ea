/*
 * Exercises parts shared across levels on hand-built objects: Biaoji's sound and hiding,
 * PlayerColor's ring colours, and the Total camera rig's double-click side views, mouse orbit,
 * tap-to-walk and jump link. The rig tests share the fields that BuildRig fills, and each calls it
 * first. Every test steps the engine once before acting, so that components have started.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class SharedPartsTests : GameTest
{
    [Fact]
    public void BiaojiPlaysItsSoundOnceStartedAndHides()
    {
        GameObject marker = new GameObject("biaoji");
        AudioSource pop = marker.AddComponent<AudioSource>();
        Biaoji biaoji = marker.AddComponent<Biaoji>();
        // Steps a frame so that Biaoji has started before ChuXian is called.
        Engine.Step();

        biaoji.ChuXian();
        Assert.True(pop.isPlaying);
        biaoji.XiaoShi();
        Assert.False(marker.activeSelf);
    }

    // The player with its five rings, standing over a floor 5 units down, seen by cameraTF.
    static (Transform player, Transform cameraTF) ColouredPlayer(int floorLayer)
    {
        GameObject player = new GameObject("player") { layer = 8 };
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<Animation>();
        foreach (string ring in new[] { "main", "first", "second", "third", "forth" })
        {
            new GameObject(ring).AddComponent<MeshRenderer>().transform.SetParent(player.transform);
        }
        GameObject floor = new GameObject("floor") { layer = floorLayer };
        BoxCollider box = floor.AddComponent<BoxCollider>();
        // The floor transform sits at the origin, so the box spans y −5.5 to −4.5 directly below
        // the player.
        box.center = new Vector3(0, -5, 0);
        box.size = new Vector3(4, 1, 4);
        Transform cameraTF = new GameObject("camera").transform;
        cameraTF.position = new Vector3(0, 30, -30);
        // The wall test below measures against this camera transform: a collider between it and
        // the player halves the rings' alpha.
        player.AddComponent<PlayerColor>().cameraTF = cameraTF;
        return (player.transform, cameraTF);
    }

    static Color Ring(Transform player, string name) => player.Find(name).GetComponent<MeshRenderer>().material.color;

    [Theory]
    [InlineData(9)]
    [InlineData(10)]
    public void PlayerColorSwapsByFloorAndFadesWhenHidden(int floorLayer)
    {
        // Colours are byte values over 255. Floor layer 9 gives main white and first red, and
        // layer 10 swaps them.
        Color white = new Color(212f / 255, 191f / 255, 164f / 255), red = new Color(229f / 255, 135f / 255, 128f / 255);
        (Color main, Color first) = floorLayer == 9 ? (white, red) : (red, white);
        (Transform player, Transform cameraTF) = ColouredPlayer(floorLayer);

        Engine.Step();
        Assert.Equal((main, first), (Ring(player, "main"), Ring(player, "first")));

        GameObject wall = new GameObject("wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        // Placed halfway between camera and player, the 10×10 wall crosses the line between them.
        // A frame later both rings keep their colour but their alpha drops to 0.5.
        wall.transform.position = (cameraTF.position + player.position) * 0.5f;
        Engine.Step();
        main.a = first.a = 0.5f;
        Assert.Equal((main, first), (Ring(player, "main"), Ring(player, "first")));
    }

    // The camera rig with Total and MouseClick, as BuildLevel places a level's rig, looking at
    // target from yaw 0; the player on a floor tile at the origin.
    Total rig;
    Transform player, target, jumpPoint, floor;
    Camera camera;

    /// <summary>
    /// Fills the shared fields. The player's layer 8 is the only layer left in a side view's
    /// culling mask of 256 (1 &lt;&lt; 8).
    /// </summary>
    void BuildRig()
    {
        GameObject o = new GameObject("rig");
        rig = o.AddComponent<Total>();
        o.AddComponent<MouseClick>();
        o.transform.position = new Vector3(0, 30, -30);
        o.transform.eulerAngles = new Vector3(40, 0, 0);
        rig.speed2 = 50;
        rig.target = target = new GameObject("target").transform;
        rig.jumpPoint = new GameObject("jumpPoint");
        jumpPoint = rig.jumpPoint.transform;
        GameObject p = new GameObject("player") { tag = "Player", layer = 8 };
        p.AddComponent<NavMeshAgent>();
        p.AddComponent<Animation>();
        rig.player = player = p.transform;
        GameObject c = new GameObject("playerCamera") { tag = "MainCamera" };
        camera = c.AddComponent<Camera>();
        rig.playerCamera = c.transform;
        floor = Host.Tile("floor", Vector3.zero);
    }

    static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 1e-3f;

    /// <summary>
    /// Each row gives the free yaw and pitch, then the side pose's position and angles and the
    /// culling mask it sets. The right view leaves −1 in this bare rig, pitch 70 picks the top view
    /// at (0,35,0) looking straight down, and pitch 330 (−30) still picks the back.
    /// </summary>
    [Theory]
    [InlineData(180, 40, 0, 25, 80, 0, 180, 256)] // front
    [InlineData(0, 40, 0, 35, -80, 0, 0, 256)]    // back
    [InlineData(270, 40, 80, 35, 0, 0, 270, 256)] // left
    [InlineData(90, 40, -80, 35, 0, 0, 90, -1)]   // right
    [InlineData(0, 70, 0, 35, 0, 90, 0, 256)]     // top
    [InlineData(0, 330, 0, 35, -80, 0, 0, 256)]   // back, pitched up from below
    public void DoubleClickTurnsTheFreeViewToItsSideAndBack(float yaw, float pitch, float x, float y, float z, float viewPitch, float viewYaw, int mask)
    {
        BuildRig();
        // Setting the angles leaves the position unchanged, so free plus freeAngles is the pose
        // the second double click must restore.
        Vector3 free = rig.transform.position, freeAngles = new Vector3(pitch, yaw, 0);
        rig.transform.eulerAngles = freeAngles;
        Engine.Step();

        Host.DoubleClick();
        float near = 1e-3f;
        if (yaw == 180)
        {
            // The front view eases toward its pose and acts once within 0.5 units and 1 degree.
            Assert.Equal(-1, camera.cullingMask);
            Assert.True(Host.StepUntil(() => camera.cullingMask == 256, 200));
            // The tolerance widens to 1 unit and degree because the front view stops easing once
            // it is close enough, not at the exact pose.
            near = 1;
        }
        Assert.True(Vector3.Distance(rig.transform.position, new Vector3(x, y, z)) < near, rig.transform.position.ToString());
        Assert.True(Vector3.Distance(rig.transform.eulerAngles, new Vector3(viewPitch, viewYaw, 0)) < near, rig.transform.eulerAngles.ToString());
        Assert.Equal(mask, camera.cullingMask);

        // A second double click snaps straight back to the free pose and all layers (−1), with no
        // easing.
        Host.DoubleClick();
        Assert.True(Near(rig.transform.position, free), rig.transform.position.ToString());
        Assert.True(Near(rig.transform.eulerAngles, freeAngles), rig.transform.eulerAngles.ToString());
        Assert.Equal(-1, camera.cullingMask);
    }

    [Fact]
    public void MouseDragOrbitsAroundTarget()
    {
        BuildRig();
        float distance = Vector3.Distance(rig.transform.position, target.position);
        Engine.Step();

        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 3);
        Input.SetAxis("Mouse Y", -1);
        // Two frames with Mouse X 3 and Mouse Y −1 end at yaw 30 and pitch 50. Negative Mouse Y
        // raises the pitch, and the radius to target holds to three decimals.
        Engine.Step(2);

        Assert.True(Near(rig.transform.eulerAngles, new Vector3(50, 30, 0)), rig.transform.eulerAngles.ToString());
        Assert.Equal(distance, Vector3.Distance(rig.transform.position, target.position), 3);
    }

    [Fact]
    public void ReleasedClickWalksThePlayerToTheObject()
    {
        BuildRig();
        Transform box = Host.Tile("box", new Vector3(4, 0, 0));
        Engine.Step();

        Host.Tap(box);

        // Unity's Vector3 == allows only about 1e-5, so the walk must end on the tile's centre
        // within 200 frames.
        Assert.True(Host.StepUntil(() => player.position == box.position, 200));
    }

    [Fact]
    public void JumpLinkInASideViewTakesThePlayerAcrossOnATapPastItAndWaits()
    {
        BuildRig();
        floor.gameObject.layer = 10;
        Transform past = Host.Tile("past", new Vector3(14, 0, 0), 10);
        OffMeshLink link = new GameObject("link").AddComponent<OffMeshLink>();
        link.transform.SetParent(jumpPoint);
        link.startTransform = new GameObject("start").transform;
        link.endTransform = new GameObject("end").transform;
        link.endTransform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Assert.False(link.activated);

        // Entering the side view activates the link under jumpPoint. Yet 60 frames later the
        // player still stands at the origin, because the jump waits for a tap.
        Host.DoubleClick();
        Assert.True(link.activated);
        Engine.Step(60);
        Assert.Equal(Vector3.zero, player.position);

        // Across on the release frame, where the walk on toward the tile starts.
        Host.Tap(past);
        // This is checked on the tap's own release frame: the player is already at the link's end,
        // 5 up in y, within 0.1.
        Assert.True(Vector3.Distance(player.position, new Vector3(10, 5, 0)) < 0.1f, player.position.ToString());
        // Reads Total's private time field by reflection, which is 50 right after the crossing.
        Assert.Equal(50, typeof(Total).GetField("time", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rig));
    }
}
