using UnityEngine;
using Xunit;

public class ZScene12Tests : GameTest
{
    [Theory]
    [InlineData(180, 0, 70, 180, "frontBlueRoad1", "frontBlueOffMeshLink1", "frontBlueRay1", 11)]
    [InlineData(330, 0, -70, 0, "backRedRoad1", "backRedOffMeshLink1", "backRedRay1", 10)]
    public void SideViewOpensTheLinkAndWalksTheRoad(float yaw, float x, float z, float poseYaw, string road, string link, string ray, int layer)
    {
        SideLevel.Route(14, yaw, new Vector3(x, 0, z), poseYaw, road, link, ray, layer);
    }
}
