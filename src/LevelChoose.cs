/*
 * Loads saved progress from Level.txt in the persistent data folder when the scene starts, then
 * serves UI button handlers. The level1 to level17 and StartScene handlers jump straight to a
 * scene by build index. The LevelAds handlers put a one-time interstitial ad in front of a scene
 * load. When the matching flag in the loaded Level is 0 and an ad is ready, they show the ad, set
 * the flag to 1, rewrite the whole Level as JSON to the same file, and then load the scene. Start
 * must have run before any handler, because every handler relies on rlevel and the ad handlers
 * also rely on file.
 */
using UnityEngine;
using System.IO;//use read, write files. 檔案輸出輸出
using UnityEngine.SceneManagement;//It has been available since Unity 5.3 see : http://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager.html
using UnityEngine.Advertisements;

public class LevelChoose : MonoBehaviour {
/// <summary>
/// Passed to Advertisement.Initialize in Start together with testMode, which is false here, so ads
/// are not requested in test mode.
/// </summary>
private string gameId  = "YOUR_GAME_ID";
private bool testMode = false;
/// <summary>
/// In-memory copy of the save, replaced by the deserialized object in Start. Each ad handler
/// changes one flag and then writes this whole object back, so the file ends up holding exactly
/// this copy's field values.
/// </summary>
Level rlevel = new Level();
/// <summary>
/// Points at the same Level.txt that Start reads. The ad handlers call CreateText on it, which
/// creates the file or empties it before writing.
/// </summary>
System.IO.FileInfo file;//read and write in file

void Start()
	{
    // Initialize the Ads service:
    Advertisement.Initialize (gameId, testMode);
		//庫啟動時讀取玩家過關情況
		file = new System.IO.FileInfo (Application.persistentDataPath+"/Level.txt");
		// StreamReader throws if Level.txt does not exist, so the save file must already be on
		// disk before this scene loads.
		StreamReader readFile = new StreamReader(Application.persistentDataPath+"/Level.txt");
		string str = readFile.ReadToEnd();
		// Closing the reader here frees the file before any ad handler reopens it for writing.
		readFile.Close();readFile.Dispose();
		// For example, if the file holds ads1 set to 1, rlevel.ads1 is 1 and LevelAds1 then skips
		// the ad and goes straight to scene 7.
		rlevel = JsonUtility.FromJson<Level>(str);
		}
	
//選擇關卡，讀入存檔
//選關OnClick
public void level1 ()
	{
	// The argument is the build index, so each levelN handler loads index N and index 0 is the
	// start scene.
	SceneManager.LoadScene (1); // load level_1.
	}
public void level2 ()
	{
	SceneManager.LoadScene (2); // load level_2.
	}
public void level3 ()
	{
	SceneManager.LoadScene (3); // load level_3.
	}
public void level4 ()
	{
	SceneManager.LoadScene (4); // load level_4.
	}
public void level5 ()
	{
	SceneManager.LoadScene (5); // load level_5.
	}
public void level6 ()
	{
	SceneManager.LoadScene (6); // load level_6.
	}
public void level7 ()
	{
	SceneManager.LoadScene (7); // load level_7.
	}
public void level8 ()
	{
	SceneManager.LoadScene (8); // load level_8.
	}
public void level9 ()
	{
	SceneManager.LoadScene (9); // load level_9.
	}
public void level10 ()
	{
	SceneManager.LoadScene (10); // load level_10.
	}
public void level11 ()
	{
	SceneManager.LoadScene (11); // load level_11.
	}
public void level12 ()
	{
	SceneManager.LoadScene (12); // load level_12.
	}
public void level13 ()
	{
	SceneManager.LoadScene (13); // load level_13.
	}
public void level14 ()
	{
	SceneManager.LoadScene (14); // load level_14.
	}
public void level15 ()
	{
	SceneManager.LoadScene (15); // load level_15.
	}
public void level16 ()
	{
	SceneManager.LoadScene (16); // load level_16.
	}
public void level17 ()
	{
	SceneManager.LoadScene (17); // load level_17.
	}
public void StartScene()
	{
	SceneManager.LoadScene (0);// load 初始選關畫面.
	}

//廣告
//廣告OnClick
//第一扇門廣告
    public void LevelAds1 ()
    {
		// Three outcomes. If ads1 is 0 and an ad is ready, the ad is shown, ads1 becomes 1, the
		// save is written and scene 7 loads. If ads1 is 0 but no ad is ready, scene 7 loads and
		// ads1 stays 0, so the next press tries again. If ads1 is 1, scene 7 loads directly.
		if (rlevel.ads1 == 0)
			{
			 if (Advertisement.IsReady())
				 {
					Advertisement.Show("Interstitial_Android");
					// The flag is set before serializing so the saved JSON records the ad as
					// shown. It is set only on the branch where an ad was actually shown.
					rlevel.ads1 = 1;
					string str = JsonUtility.ToJson(rlevel);
					// Because CreateText truncates the file, it ends up holding only the newly
					// serialized JSON.
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					// Closing flushes the writer so the JSON reaches the file before the scene
					// change tears this object down.
					sw.Close();
					sw.Dispose();
					// The scene load is issued right after Show, without waiting for any result
					// from the ad.
					SceneManager.LoadScene(7);
					}
		     else//加一個else會同一次IsReady()再撥一次
		        {
			        SceneManager.LoadScene(7);
		        }
		  }
		 else
			{
			 SceneManager.LoadScene(7);
		    }
	}

//第2扇門廣告
    public void LevelAds2 ()
        {
		// Same pattern as LevelAds1, but it uses the ads2 flag and scene 11.
		if (rlevel.ads2 == 0)
			{
				if (Advertisement.IsReady())
					{
					Advertisement.Show("Interstitial_Android");
					rlevel.ads2 = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(11);
					}
				else
					{
					SceneManager.LoadScene(11);
		            }
			}
		else
			{
			SceneManager.LoadScene(11);
		    }
        }

//第3扇門廣告
    public void LevelAds3 ()
        {
		// Same pattern, using the ads3 flag and scene 14.
		if (rlevel.ads3 == 0)
			{
				if (Advertisement.IsReady())
					{
					Advertisement.Show("Interstitial_Android");
					rlevel.ads3 = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(14);
					}
				else
					{
					SceneManager.LoadScene(14);
		            }
			}
		else
			{
			SceneManager.LoadScene(14);
		    }
        }

//第4扇門廣告
    public void LevelAds4 ()
        {
		// Same pattern, using the ads4 flag and scene 17.
		if (rlevel.ads4 == 0)
			{
				if (Advertisement.IsReady())
					{
					Advertisement.Show("Interstitial_Android");
					rlevel.ads4 = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(17);
					}
				else
					{
					SceneManager.LoadScene(17);
		            }
			}
		else
			{
			SceneManager.LoadScene(17);
		    }
        }

//第6扇門廣告
    public void LevelAds6 ()
	{
    // LevelAds6 through LevelAds17 all test and set the single adst field. Once any one of them
    // shows an ad, every other handler in this group loads its scene without an ad. Each one loads
    // the scene whose index matches the number in its name.
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					// Setting adst here also marks the ad as shown for LevelAds7 through
					// LevelAds17.
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(6);
					}
			else
				{
					SceneManager.LoadScene(6);
		        }
		 }
    else
    {
    // Reached when adst is already 1, which may have been set by any handler in the group.
    SceneManager.LoadScene(6);
    	}
    }
//第7扇門廣告
    public void LevelAds7 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(7);
					}
			else
				{
					SceneManager.LoadScene(7);
		        }
		 }
    else
    {
    SceneManager.LoadScene(7);
    	}
    }
//第8扇門廣告
    public void LevelAds8 ()
	{
    // Uses the shared adst flag and loads scene 8.
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(8);
					}
			else
				{
					SceneManager.LoadScene(8);
		        }
		 }
    else
    {
    SceneManager.LoadScene(8);
    	}
    }
//第9扇門廣告
    public void LevelAds9 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(9);
					}
			else
				{
					SceneManager.LoadScene(9);
		        }
		 }
    else
    {
    SceneManager.LoadScene(9);
    	}
    }
//第10扇門廣告
    public void LevelAds10 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(10);
					}
			else
				{
					SceneManager.LoadScene(10);
		        }
		 }
    else
    {
    SceneManager.LoadScene(10);
    	}
    }
//第11扇門廣告
    public void LevelAds11 ()
	{
    // Uses the shared adst flag and loads scene 11. LevelAds2 also leads to scene 11 but tracks
    // its ad with ads2 instead.
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(11);
					}
			else
				{
					SceneManager.LoadScene(11);
		        }
		 }
    else
    {
    SceneManager.LoadScene(11);
    	}
    }
//第12扇門廣告
    public void LevelAds12 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(12);
					}
			else
				{
					SceneManager.LoadScene(12);
		        }
		 }
    else
    {
    SceneManager.LoadScene(12);
    	}
    }
//第13扇門廣告
    public void LevelAds13 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(13);
					}
			else
				{
					SceneManager.LoadScene(13);
		        }
		 }
    else
    {
    SceneManager.LoadScene(13);
    	}
    }
//第14扇門廣告
    public void LevelAds14 ()
	{
    // Uses the shared adst flag and loads scene 14, which LevelAds3 also reaches through ads3.
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(14);
					}
			else
				{
					SceneManager.LoadScene(14);
		        }
		 }
    else
    {
    SceneManager.LoadScene(14);
    	}
    }
//第15扇門廣告
    public void LevelAds15 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(15);
					}
			else
				{
					SceneManager.LoadScene(15);
		        }
		 }
    else
    {
    SceneManager.LoadScene(15);
    	}
    }
//第16扇門廣告
    public void LevelAds16 ()
	{
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(16);
					}
			else
				{
					SceneManager.LoadScene(16);
		        }
		 }
    else
    {
    SceneManager.LoadScene(16);
    	}
    }
//第17扇門廣告
    public void LevelAds17 ()
	{
    // Uses the shared adst flag and loads scene 17, which LevelAds4 also reaches through ads4.
    if (rlevel.adst == 0)
    	{
			if (Advertisement.IsReady())
				{
					Advertisement.Show("Interstitial_Android");
					rlevel.adst = 1;
					string str = JsonUtility.ToJson(rlevel);
					StreamWriter sw = file.CreateText();
					sw.Write(str);
					sw.Close();
					sw.Dispose();
					SceneManager.LoadScene(17);
					}
			else
				{
					SceneManager.LoadScene(17);
		        }
		 }
    else
    {
    SceneManager.LoadScene(17);
    	}
    }
}
