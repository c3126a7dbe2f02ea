using UnityEngine;
using Xunit;

public class ZScene13Tests : LevelTest
{
    [Fact]
    public void Views() => CheckViews(17, 0, new Vector3(0, 0, -100), new Vector3(0, 0, 0), "backBlueRoad1", "backBlueOffMeshLink1", "backBlueRay1", 11);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EmptyCubeRefusesDoubleClickAndTap(bool onEmpty) => CheckEmptyCube(17, onEmpty);
}
