/*
 * Drives MouseClick's double-click timing and its AllowMove counter with scripted mouse input and
 * frame steps.
 */
using UnityEngine;
using Xunit;

public class MouseClickTests : GameTest
{
    // Presses button 0 and asks DoubleClick on that frame, as the level scripts do, then
    // releases it a frame later.
    static bool PressAndAsk(MouseClick click)
    {
        Input.SetMouseButton(0, true);
        bool result = click.DoubleClick();
        Engine.Step();
        Input.SetMouseButton(0, false);
        return result;
    }

    [Theory]
    [InlineData(0.2f, true)]
    [InlineData(0.4f, false)]
    public void SecondPressCountsOnlyWithinThreeTenths(float gap, bool expected)
    {
        MouseClick click = new GameObject("rig").AddComponent<MouseClick>();
        Time.deltaTime = 0.1f;

        Assert.False(PressAndAsk(click));
        // At deltaTime 0.1 the helper has already stepped one frame, so this adds gap/0.1 − 1
        // more: gap 0.2 adds one frame (0.2 s between presses), gap 0.4 adds three (0.4 s).
        Engine.Step((int)System.Math.Round(gap / 0.1f) - 1);
        Assert.Equal(expected, PressAndAsk(click));
    }

    [Fact]
    public void AllowMoveCountsUpAndHoldsAtFifty()
    {
        MouseClick click = new GameObject("rig").AddComponent<MouseClick>();

        for (int i = 0; i < 31; i++)
        {
            click.AllowMove();
        }
        Assert.Equal(31, click.stime);
        // After 31 calls stime equals the call count, yet two more calls reach 50, so near the cap
        // it is not a plain one-per-call counter.
        click.AllowMove();
        click.AllowMove();
        Assert.Equal(50, click.stime);
    }
}
