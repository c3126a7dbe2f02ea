// The host's part of Unity: builds the start menu and the level scenes in code and feeds the
// input. Used by Program.cs and by the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

public static class Host
{
    // The script on the camera rig of scene N (1 to 17), after the build order.
    public static readonly Type[] LevelScripts =
    {
        null, typeof(JiaoChen1), typeof(ZScene1), typeof(ZScene2), typeof(ZScene4), typeof(ZScene5),
        typeof(ZScene6), typeof(ZScene7), typeof(ZScene8), typeof(ZScene11), typeof(ZScene85),
        typeof(ZScene16), typeof(ZScene9), typeof(ZScene10), typeof(ZScene12), typeof(ZScene14),
        typeof(ZScene15), typeof(ZScene13),
    };

    public static GameObject BuildMenu()
    {
        GameObject menu = new GameObject("menu");
        menu.AddComponent<InitializeJson>();
        MainScene main = menu.AddComponent<MainScene>();
        menu.AddComponent<LevelChoose>();
        main.levelEnter = Enumerable.Range(2, 16).Select(n => new GameObject("level" + n + "Enter")).ToArray();
        main.levelLocked = Enumerable.Range(2, 16).Select(n => new GameObject("level" + n + "Locked")).ToArray();
        main.levelChoosePanel = new GameObject("levelChoosePanel");
        main.frontPanel = new GameObject("frontPanel");
        main.closePanelButton = new GameObject("closePanelButton");
        return menu;
    }

    // Scene N: the rig with the level script and MouseClick, the player on a start tile, the goal
    // tile, and an object for every other Transform or GameObject field; arrays are empty.
    public static Level BuildLevel(int scene)
    {
        GameObject rig = new GameObject("rig");
        MonoBehaviour script = (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(LevelScripts[scene]).Invoke(rig, null);
        rig.AddComponent<MouseClick>();
        rig.transform.position = new Vector3(0, 30, -30);
        rig.transform.eulerAngles = new Vector3(40, 0, 0);

        Level level = new Level { Rig = rig, Script = script };
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(Transform[]))
            {
                field.SetValue(script, new Transform[0]);
            }
            else if (field.FieldType == typeof(Transform) || field.FieldType == typeof(GameObject))
            {
                GameObject o = new GameObject(field.Name);
                o.AddComponent<Animation>();
                level.Objects[field.Name] = o;
                field.SetValue(script, field.FieldType == typeof(Transform) ? o.transform : o);
            }
        }

        GameObject player = level.Objects["player"];
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<NavMeshAgent>();
        foreach (string line in new[] { "Line001", "Line002", "Line003" })
        {
            new GameObject(line).AddComponent<MeshRenderer>().transform.SetParent(player.transform);
        }
        GameObject camera = level.Objects["playerCamera"];
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        level.Objects["panel"].SetActive(false);
        level.Objects["sanjiao"].SetActive(false);

        level.StartTile = Tile("startTile", Vector3.zero);
        Tile(level.Objects["finalPoint"], new Vector3(4, 0, 0));
        return level;
    }

    // A floor tile: its box lies 3.5 to 4.5 units under its position, so a player standing at
    // that position stands on it (the scripts look for the floor from 1, 2 or 3 units under).
    public static Transform Tile(string name, Vector3 position, int layer = 9) => Tile(new GameObject(name), position, layer);

    public static Transform Tile(GameObject tile, Vector3 position, int layer = 9)
    {
        tile.layer = layer;
        tile.transform.position = position;
        if (tile.GetComponent<BoxCollider>() == null)
        {
            BoxCollider box = tile.AddComponent<BoxCollider>();
            box.center = new Vector3(0, -4, 0);
            box.size = new Vector3(4, 1, 4);
        }
        return tile.transform;
    }

    // A press and release aimed at the top of the tile's box, seen by Camera.main.
    public static void Tap(Transform tile)
    {
        Aim(tile);
        Click();
    }

    public static void Aim(Transform tile)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(tile.position + new Vector3(0, -3.5f, 0));
    }

    public static void Click()
    {
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
    }

    public static void DoubleClick()
    {
        Click();
        Click();
    }

    // Runs frames until the condition holds, at most the given number; true when it held.
    public static bool StepUntil(Func<bool> condition, int frames = 2000)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Engine.Step();
        }
        return condition();
    }

    public class Level
    {
        public GameObject Rig;
        public MonoBehaviour Script;
        public Transform StartTile;
        public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

        public Transform this[string field] => Objects[field].transform;
        public Transform Player => this["player"];
    }
}
