/*
 * Runs every level's side views through LevelTest's shared check, one theory row per side route,
 * plus one row per scene showing that a steep pitch leaves the free view alone. The scene argument
 * is the index passed to Build, which differs from the ZScene number: ZScene10 is built as 13
 * elsewhere.
 */
using UnityEngine;
using Xunit;

// Every level's side views, one route each (ZScene4's front, ZScene11's left and back, and
// ZScene12's red and blue routes each a case): see LevelTest.CheckViews.
public class ViewsTests : LevelTest
{
    /// <summary>
    /// Each row gives the Build index, the free yaw that picks the side, the rig's expected side
    /// position and yaw, the road, link and ray names, the floor layer and the expected area mask.
    /// Red routes always use layer 10 and blue ones 11, and a free yaw of 330 still lands on the
    /// back pose at yaw 0.
    /// </summary>
    [Theory]
    [InlineData(1, 90, -50, 15, 0, 90, "rightRedRoad", "rightOffMeshlink", "rightRedRay", 10, 57)]
    [InlineData(2, 270, 50, 15, 0, 270, "leftRedRoad", "leftOffMeshlink", "leftRedRay", 10, 89)]
    [InlineData(3, 330, 0, 10, -50, 0, "backRedRoad", "backOffMeshlink", "backRedRay", 10, 121)]
    [InlineData(4, 180, 0, 28, 80, 180, "frontRedRoad", "frontOffMeshlink", "frontRedRay", 10, 121)]
    [InlineData(4, 180, 0, 28, 80, 180, "frontRedRoad1", "frontOffMeshlink1", "fronRedRay1", 10, 121)]
    [InlineData(5, 270, 70, 10, 0, 270, "leftRedRoad", "leftOffMeshlink", "leftRedRay", 10, 89)]
    [InlineData(6, 180, 0, 25, 70, 180, "frontRedRoad", "frontOffMeshlink", "frontRedRay", 10, 105)]
    [InlineData(7, 0, 0, 20, -70, 0, "backRedRoad", "backOffMeshlink1", "backRedRay", 10, 9)]
    [InlineData(8, 0, 0, 20, -70, 0, "backRedRoad", "backOffMeshlink", "backRedRay", 10, -1)]
    [InlineData(9, 270, 70, 0, 0, 270, "leftRedRoad1", "leftRedOffMeshlink1", "leftRedRay1", 10, -1)]
    [InlineData(9, 0, 0, 0, -70, 0, "backBlueRoad1", "backBlueOffMeshLink1", "backBlueRay1", 11, -1)]
    [InlineData(10, 180, 10, 10, 70, 180, "frontBlueRoadNotM1", "frontBlueOffMeshlinkNotM1", "frontBlueRayNotM1", 11, 201)]
    [InlineData(11, 180, 0, 5, 100, 180, "frontRedRoad1", "frontRedOffMeshLink1", "frontRedRay1", 10, 417)]
    [InlineData(12, 270, 70, 30, 0, 270, "leftBlueRoad1", "leftBlueOffMeshlink1", "leftBlueRay1", 11, 137)]
    [InlineData(13, 90, -70, 0, 0, 90, "rightBlueRoad1", "rightBlueOffMeshLink1", "rightBlueRay1", 11, 169)]
    [InlineData(14, 180, 0, 0, 70, 180, "frontBlueRoad1", "frontBlueOffMeshLink1", "frontBlueRay1", 11, -1)]
    [InlineData(14, 330, 0, 0, -70, 0, "backRedRoad1", "backRedOffMeshLink1", "backRedRay1", 10, -1)]
    [InlineData(15, 270, 100, 0, 0, 270, "leftRedRoad1", "leftRedOffMeshlink1M1", "leftRedRay1", 10, 489)]
    [InlineData(16, 90, -100, 15, 0, 90, "rightRedRoad2", "rightRedOffMeshLink2", "rightRedRay2", 10, 449)]
    [InlineData(17, 0, 0, 0, -100, 0, "backBlueRoad1", "backBlueOffMeshLink1", "backBlueRay1", 11, 505)]
    public void DoubleClickGlidesToTheSideWhereItsRoadWalksAndBack(int scene, float yaw, float x, float y, float z, float poseYaw, string road, string link, string ray, int layer, int areaMask)
    {
        CheckViews(scene, yaw, new Vector3(x, y, z), poseYaw, road, link, ray, layer, areaMask);
    }

    // A double click with the rig pitched past 75 picks no side: the free view keeps every layer
    // and its triggers.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    [InlineData(13)]
    [InlineData(14)]
    [InlineData(15)]
    [InlineData(16)]
    [InlineData(17)]
    public void DoubleClickPitchedPast75KeepsTheFreeView(int scene)
    {
        Build(scene);
        // The trigger is parented under AllTrigerFather at (0,0,20), so the test can see whether a
        // view switch turned trigger colliders off.
        Transform trigger = Host.Tile("trigger", new Vector3(0, 0, 20));
        trigger.SetParent(Scene["AllTrigerFather"]);
        // In the rows above, yaw 180 alone picks the front side, so the pitch of 80 is what keeps
        // the free view.
        Rig.eulerAngles = new Vector3(80, 180, 0);
        Engine.Step();

        DoubleClick();
        // One more frame lets any switch take effect before the asserts.
        Engine.Step();

        Assert.Equal(-1, View.cullingMask);
        Assert.True(trigger.GetComponent<Collider>().enabled);
    }
}
