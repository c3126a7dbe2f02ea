/*
 * Loads the scene at build index 0 whenever OnClick is called, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Test : MonoBehaviour
{
    public void OnClick()
    {
        SceneManager.LoadScene(0);
    }
}
