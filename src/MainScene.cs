/*
 * Sets up the level-select menu when the scene starts. It reads the same Level.txt JSON and, for
 * levels 2 through 17, shows either the enter object or the locked object in array slot level
 * minus 2. Its button handlers then switch between the choose panel and the front panel.
 */
using UnityEngine;
using System.IO;//use read,write files
using UnityEngine.SceneManagement;//It has been available since Unity 5.3 see: http://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager.html

public class MainScene : MonoBehaviour {
//當有新關卡必須增加格子
public GameObject[] levelEnter ;//{level1_Enter,level2_Enter,level3_Enter};
public GameObject[] levelLocked ;//{level1_Locked,level2_Locked,level3_Locked};
public GameObject levelChoosePanel;
public GameObject closePanelButton;
public GameObject frontPanel;

void Start()
	{
//初始化選單，讀進存檔
		StreamReader readFile = new StreamReader(Application.persistentDataPath+"/Level.txt");
		string str = readFile.ReadToEnd();
		readFile.Close();
		readFile.Dispose();
		Level level = JsonUtility.FromJson<Level>(str);
		// Only logs level1. Level 1 has no slot here and is never locked by this code.
		print(level.level1);
		// For example, level.level3 equal to 1 gives slot 1: the enter object becomes active and
		// the locked object is hidden.
		LevelControl(level.level2,0);
		LevelControl(level.level3,1);
		LevelControl(level.level4,2);
		LevelControl(level.level5,3);
		LevelControl(level.level6,4);
		LevelControl(level.level7,5);
		LevelControl(level.level8,6);
		LevelControl(level.level9,7);
		LevelControl(level.level10,8);
		LevelControl(level.level11,9);
		LevelControl(level.level12,10);
		LevelControl(level.level13,11);
		LevelControl(level.level14,12);
		LevelControl(level.level15,13);
		LevelControl(level.level16,14);
		LevelControl(level.level17,15);
	}

//過了才可進
	void LevelControl(int level,int num)
	{
			// Any value other than 0 or 1 leaves both objects in whatever state the scene already
			// had.
			if (level == 0 )
			{
			levelEnter [num].SetActive (false);
			levelLocked[num].SetActive (true);
			}
		else if (level == 1 )
			{
			levelEnter [num].SetActive (true);
			levelLocked[num].SetActive (false);
			}
	}

//選關 折疊面板的打開與關閉
public void OpenChoosePanel()
	{
		// The two panels are always set to opposite states, so exactly one of them is visible
		// after either call.
		levelChoosePanel.SetActive (true);
		frontPanel.SetActive (false);
	}
public void CloseChoosePanel()
	{
		levelChoosePanel.SetActive (false);
		frontPanel.SetActive (true);
	}
}
