/*
 * Runs the shared empty-cube check on Build index 17, both on and off the cube.
 */
using UnityEngine;
using Xunit;

public class ZScene13Tests : LevelTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EmptyCubeRefusesDoubleClickAndTap(bool onEmpty) => CheckEmptyCube(17, onEmpty);
}
