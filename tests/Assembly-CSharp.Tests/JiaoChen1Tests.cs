using System.Linq;
using UnityEngine;
using Xunit;

// JiaoChen1 (scene 1), the tutorial.
public class JiaoChen1Tests : LevelTest
{
    // Aims the mouse at the tile the player stands on (so the first release is a tap there) and
    // double-clicks.
    static void DoubleClickOn(Transform tile)
    {
        Host.Aim(tile);
        Host.DoubleClick();
    }

    static readonly string[] Hints = { "firstTxt", "secondTxt", "thirdTxt", "forthTxt", "fifthTxt", "sixthTxt", "image" };

    static string Shown(Host.Level level) => string.Join(" ", Hints.Where(n => level.Objects[n].activeSelf));

    static bool Played(Host.Level level, string field, string clip) => level.Objects[field].GetComponent<Animation>().IsPlaying(clip);

    // firstCube (red) is the front view's road and secondCube its ray tile, next to each other.
    [Fact]
    public void TutorialHintsStepFromOneToFive()
    {
        Build(1);
        Host.Level level = Scene;
        foreach (string hint in Hints)
        {
            level.Objects[hint].SetActive(false);
        }
        Transform firstCube = Host.Tile(level.Objects["firstCube"], new Vector3(-4, 0, 0), 10);
        Transform secondCube = Host.Tile(level.Objects["secondCube"], new Vector3(-8, 0, 0));
        Set("frontRedRoad", firstCube);
        Set("frontRedRay", secondCube);
        Transform rig = level.Rig.transform;

        Engine.Step(32);
        Assert.Equal("firstTxt", Shown(level));
        Assert.True(Played(level, "firstCube", "cubeFlash"));

        WalkTo(firstCube);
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
        WalkTo(secondCube);
        Assert.Equal("fifthTxt image", Shown(level));

        DoubleClickOn(secondCube);
        Engine.Step();
        Assert.Equal("sixthTxt", Shown(level));
        Assert.True(Played(level, "finalTarget", "终点"));
    }
}
