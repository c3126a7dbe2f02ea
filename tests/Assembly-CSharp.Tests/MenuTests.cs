/*
 * Checks the save file the menu writes: the exact default JSON on first launch, and on a later
 * launch the stored fields kept with adst reset to 0.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstLaunchWritesTheDefaultSave()
    {
        Host.BuildMenu();

        // This is compared as an exact string, so field order, spacing or a new Level field all
        // fail it. Only level1 starts at 1.
        Assert.Equal("{\"level1\":1,\"level2\":0,\"level3\":0,\"level4\":0,\"level5\":0,\"level6\":0,\"level7\":0,\"level8\":0,\"level9\":0,\"level10\":0,\"level11\":0,\"level12\":0,\"level13\":0,\"level14\":0,\"level15\":0,\"level16\":0,\"level17\":0,\"level18\":0,\"ads1\":0,\"ads2\":0,\"ads3\":0,\"ads4\":0,\"adst\":0}", File.ReadAllText(SavePath));
    }

    [Fact]
    public void LaterLaunchKeepsTheFieldsAndClearsAdst()
    {
        WriteSave(new global::Level { level1 = 1, level2 = 1, level9 = 1, ads2 = 1, adst = 1 });

        Host.BuildMenu();

        global::Level save = Save;
        Assert.Equal((1, 1, 1, 1, 0), (save.level1, save.level2, save.level9, save.ads2, save.adst));
        Assert.Equal(0, save.level3);
    }
}
