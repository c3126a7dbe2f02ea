/*
 * Makes sure a JSON progress record exists in the persistent data folder. When the file is
 * missing, Awake writes a default Level with level1 set to 1 and the other assigned fields set to
 * 0. When the file exists, Awake reads it into rlevel, resets adst to 0 and writes it back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;



/// <summary>
/// Plain record serialized with JsonUtility, where each public field name becomes a JSON key, so
/// renaming a field changes the stored format and old files lose that value.
/// </summary>
public class Level
{
    public int level1;
    public int level2;
    public int level3;
    public int level4;
    public int level5;
    public int level6;
    public int level7;
    public int level8;
    public int level9;
    public int level10;
    public int level11;
    public int level12;
    public int level13;
    public int level14;
    public int level15;
    public int level16;
    public int level17;
    public int level18;
    public int ads1;
    public int ads2;
    public int ads3;
    public int ads4;
    public int adst;
}
public class InitializeJson : MonoBehaviour
{
    List<Level> jsonList = new List<Level>();
    Level rlevel = new Level();

    void Awake()
    {
        // The file sits inside persistentDataPath. The read below builds the same string, so
        // both must change together.
        FileInfo t = new FileInfo(Application.persistentDataPath + "/Level.txt");
        if (!t.Exists)
        {
            Level temp = new Level();
            temp.level1 = 1;
            temp.level2 = 0;
            temp.level3 = 0;
            temp.level4 = 0;
            temp.level5 = 0;
            temp.level6 = 0;
            temp.level7 = 0;
            temp.level8 = 0;
            temp.level9 = 0;
            temp.level10 = 0;
            temp.level11 = 0;
            temp.level12 = 0;
            temp.level13 = 0;
            temp.level14 = 0;
            temp.level15 = 0;
            temp.level16 = 0;
            temp.level17 = 0;
            temp.ads1 = 0;
            temp.ads2 = 0;
            temp.ads3 = 0;
            temp.ads4 = 0;
            temp.adst = 0;
            string jsonData = JsonUtility.ToJson(temp);
            StreamWriter sw = t.CreateText();
            sw.Write(jsonData);
            sw.Close();
            sw.Dispose();
        }
        // Reads the whole file, parses it, forces adst to 0 and writes the result back, so adst
        // starts each run at 0 while the other fields keep their stored values.
        if (t.Exists)
        {
            //读取
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
            string data = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            rlevel = JsonUtility.FromJson<Level>(data);
            rlevel.adst = 0;
            string jsonData = JsonUtility.ToJson(rlevel);

            // CreateText truncates the existing file, so the JSON replaces the old contents
            // instead of being appended.
            StreamWriter sw = t.CreateText();
            sw.Write(jsonData);
            sw.Close();
            sw.Dispose();
        }

    }

}
