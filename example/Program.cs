// The start: plays Unity's part for the scripts in src/. It builds the start menu, opens a
// level (scene 1 unless another is named), taps the goal, prints the save and goes back to the
// menu. The save folder is the setting PERSISTENT_DATA_PATH (default: a folder in the temp dir).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0]) : 1;
        string folder = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "puzzle-example");
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;

        Engine.Reset();
        GameObject menu = null;
        Host.Level level = null;
        SceneManager.sceneLoaded += s =>
        {
            if (s.buildIndex == 0)
            {
                menu = Host.BuildMenu();
            }
            else
            {
                level = Host.BuildLevel(s.buildIndex);
            }
        };
        SceneManager.LoadScene(0);
        Engine.Step();
        MainScene buttons = menu.GetComponent<MainScene>();
        PrintButtons(buttons);
        if (scene < 1 || scene > 17 || (scene > 1 && !buttons.levelEnter[scene - 2].activeSelf))
        {
            Console.WriteLine($"Level {scene} is not open.");
            return 1;
        }

        LevelChoose choose = menu.GetComponent<LevelChoose>();
        typeof(LevelChoose).GetMethod("level" + scene).Invoke(choose, null);
        Console.WriteLine($"Scene {scene}: {level.Script.GetType().Name}");
        Engine.Step(40);
        Host.Tap(level["finalPoint"]);
        bool cleared = Host.StepUntil(() => level.Objects["panel"].activeSelf);
        Console.WriteLine(cleared ? "The goal is reached: the panel shows." : "The goal was not reached.");
        Console.WriteLine("Save: " + File.ReadAllText(Path.Combine(folder, "Level.txt")));

        choose.StartScene();
        Engine.Step();
        PrintButtons(menu.GetComponent<MainScene>());
        return cleared ? 0 : 1;
    }

    static void PrintButtons(MainScene main)
    {
        Console.WriteLine("Open levels: 1 " + string.Join(" ", Enumerable.Range(2, 16).Where(n => main.levelEnter[n - 2].activeSelf)));
    }
}
