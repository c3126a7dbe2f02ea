/*
 * Checks the level-select menu. Each test loads scene 0, whose sceneLoaded handler records the
 * index and builds the menu, then steps the engine. It then drives MainScene and LevelChoose by
 * calling handler methods by name. Results are checked in the scenes loaded afterwards, in
 * Advertisement.Shown, and in the flags and levels written to the save file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelSelectTests : GameTest
{
    // The scenes loaded, in order; scene 0 is the start menu as the example builds it.
    readonly List<int> loaded = new List<int>();
    /// <summary>
    /// Rebuilt by the handler each time scene 0 loads, so it stays null until a test loads that
    /// scene.
    /// </summary>
    GameObject menu;

    public LevelSelectTests()
    {
        SceneManager.sceneLoaded += s =>
        {
            loaded.Add(s.buildIndex);
            if (s.buildIndex == 0)
            {
                menu = Host.BuildMenu();
            }
        };
    }

    /// <summary>
    /// Calls a public parameterless method by name, as a click would; for a wrong name GetMethod
    /// returns null and Invoke throws NullReferenceException.
    /// </summary>
    static void Press(Component button, string handler) => button.GetType().GetMethod(handler).Invoke(button, null);

    [Fact]
    public void StartShowsTheOpenLevelsAndLocksTheRest()
    {
        int[] open = { 2, 9, 17 };
        WriteSave(new global::Level { level1 = 1, level2 = 1, level9 = 1, level17 = 1 });
        SceneManager.LoadScene(0);
        Engine.Step();

        MainScene main = menu.GetComponent<MainScene>();
        // Level n maps to index n - 2 of levelEnter and levelLocked, so level 9 is checked at
        // index 7 and level 17 at 15.
        for (int level = 2; level <= 17; level++)
        {
            Assert.Equal(open.Contains(level), main.levelEnter[level - 2].activeSelf);
            Assert.Equal(!open.Contains(level), main.levelLocked[level - 2].activeSelf);
        }
    }

    [Fact]
    public void ChoosePanelButtonsSwapThePanels()
    {
        SceneManager.LoadScene(0);
        Engine.Step();
        MainScene main = menu.GetComponent<MainScene>();

        main.OpenChoosePanel();
        Assert.Equal((true, false), (main.levelChoosePanel.activeSelf, main.frontPanel.activeSelf));
        main.CloseChoosePanel();
        Assert.Equal((false, true), (main.levelChoosePanel.activeSelf, main.frontPanel.activeSelf));
    }

    /// <summary>
    /// Nineteen cases: level1 to level17 load scene n, and StartScene and the back button's
    /// Test.OnClick both load 0.
    /// </summary>
    public static IEnumerable<object[]> Buttons() => Enumerable.Range(1, 17)
        .Select(n => new object[] { "level" + n, n })
        .Append(new object[] { "StartScene", 0 })
        .Append(new object[] { "Test.OnClick", 0 });

    [Theory]
    [MemberData(nameof(Buttons))]
    public void EachButtonLoadsItsScene(string handler, int scene)
    {
        SceneManager.LoadScene(0);
        Engine.Step();
        // Drops the menu's own load of scene 0, so that only the button's load is compared.
        loaded.Clear();

        if (handler == "Test.OnClick")
        {
            new GameObject("backButton").AddComponent<Test>().OnClick();
        }
        else
        {
            Press(menu.GetComponent<LevelChoose>(), handler);
        }

        Assert.Equal(new[] { scene }, loaded);
    }

    /// <summary>
    /// Sixteen cases: four doors with flags ads1 to ads4, then LevelAds6 to LevelAds17 (Range(6,
    /// 12) gives 6 to 17), which share adst and load scene n.
    /// </summary>
    public static IEnumerable<object[]> Doors() => new[]
    {
        new object[] { "LevelAds1", "ads1", 7 },
        new object[] { "LevelAds2", "ads2", 11 },
        new object[] { "LevelAds3", "ads3", 14 },
        new object[] { "LevelAds4", "ads4", 17 },
    }.Concat(Enumerable.Range(6, 12).Select(n => new object[] { "LevelAds" + n, "adst", n }));

    /// <summary>
    /// The cast requires the named field to be an int.
    /// </summary>
    static int Flag(global::Level save, string flag) => (int)typeof(global::Level).GetField(flag).GetValue(save);

    static string[] AdFlags => new[] { "ads1", "ads2", "ads3", "ads4", "adst" };

    [Theory]
    [MemberData(nameof(Doors))]
    public void ReadyDoorShowsItsAdOnceSavesItsFlagAndLoads(string handler, string flag, int scene)
    {
        WriteSave(new global::Level { level1 = 1, level5 = 1 });
        SceneManager.LoadScene(0);
        // Two steps, where the next test's single step leaves the ads initialized but not ready.
        Engine.Step(2);
        loaded.Clear();

        Press(menu.GetComponent<LevelChoose>(), handler);

        Assert.Equal(new[] { "Interstitial_Android" }, Advertisement.Shown);
        Assert.Equal(new[] { scene }, loaded);
        global::Level save = Save;
        // Only the door's own flag is 1 in the saved file: for LevelAds2, ads2 is 1 and ads1,
        // ads3, ads4 and adst stay 0.
        Assert.Equal(AdFlags.Select(f => f == flag ? 1 : 0), AdFlags.Select(f => Flag(save, f)));
        Assert.Equal((1, 1, 0), (save.level1, save.level5, save.level2));
    }

    [Theory]
    [MemberData(nameof(Doors))]
    public void DoorLoadsWithNoAdWhenNotReadyOrAlreadyShown(string handler, string flag, int scene)
    {
        // Not ready: the menu's first frame has initialized the ads, and no frame has passed since.
        SceneManager.LoadScene(0);
        Engine.Step();
        loaded.Clear();
        Press(menu.GetComponent<LevelChoose>(), handler);

        Assert.Empty(Advertisement.Shown);
        Assert.Equal(new[] { scene }, loaded);
        Assert.Equal(0, Flag(Save, flag));

        // Already shown: the save has the flag at 1 (adst too, as after any of doors 6 to 17
        // showing; the menu's InitializeJson clears adst on launch, so these door buttons read
        // the save on an object of their own).
        global::Level shown = new global::Level { level1 = 1 };
        typeof(global::Level).GetField(flag).SetValue(shown, 1);
        WriteSave(shown);
        // A fresh LevelChoose, stepped twice so the ads are ready; the ad is then skipped only
        // because its save flag is already 1.
        LevelChoose doors = new GameObject("doors").AddComponent<LevelChoose>();
        Engine.Step(2);
        loaded.Clear();
        Press(doors, handler);

        Assert.Empty(Advertisement.Shown);
        Assert.Equal(new[] { scene }, loaded);
        Assert.Equal(1, Flag(Save, flag));
    }
}
