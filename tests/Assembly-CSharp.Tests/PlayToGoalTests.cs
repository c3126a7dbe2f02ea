using System;
using System.IO;
using UnityEngine;
using Xunit;

// Every level: after the 32-frame tap gate a tap on the goal tile shows the tap marker and walks
// the player there; on arrival the panel shows and the save has the level's field = 1, every
// other field kept.
public class PlayToGoalTests : LevelTest
{
    [Theory]
    [InlineData(1, "level2")]
    [InlineData(2, "level3")]
    [InlineData(3, "level4")]
    [InlineData(4, "level5")]
    [InlineData(5, "level6")]
    [InlineData(6, "level7")]
    [InlineData(7, "level8")]
    [InlineData(8, "level9")]
    [InlineData(9, "level10")]
    [InlineData(10, "level11")]
    [InlineData(11, "level12")]
    [InlineData(12, "level13")]
    [InlineData(13, "level14")]
    [InlineData(14, "level15")]
    [InlineData(15, "level16")]
    [InlineData(16, "level17")]
    [InlineData(17, "level14")]
    public void TapOnTheGoalWalksThereAndSavesTheLevel(int scene, string field)
    {
        global::Level save = new global::Level { level1 = 1, level9 = 1, level12 = 1, ads2 = 1 };
        WriteSave(save);
        Host.Level level = Build(scene);
        Transform goal = level["finalPoint"];
        GameObject marker = level.Objects["sanjiao"];

        Engine.Step(29);
        Host.Tap(goal);
        Assert.False(marker.activeSelf);
        Engine.Step(20);
        Host.Tap(goal);
        Assert.True(marker.activeSelf && marker.GetComponent<Animation>().IsPlaying("标记"));
        Assert.True(marker.transform.position == goal.position + Vector3.up);
        Assert.False(level.Objects["panel"].activeSelf);
        Assert.True(Host.StepUntil(() => level.Player.position == goal.position));
        Engine.Step(2);

        Assert.True(level.Objects["panel"].activeSelf);
        typeof(global::Level).GetField(field).SetValue(save, 1);
        Assert.Equal(JsonUtility.ToJson(save), File.ReadAllText(SavePath));
    }

    // With no tile under the player, as while it crosses a gap, the level goes on and nothing
    // throws: the tutorial's hints and ZScene4's floor.
    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    public void WithNoTileUnderThePlayerNothingThrows(int scene)
    {
        Build(scene);
        Engine.Step(40);
        Agent.Warp(new Vector3(100, 0, 100));
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Engine.Step(5);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
