/*
 * Switches scenes. A day's LevelSettings are prepared before its scene loads, and both paths first
 * reset timeScale to 1 and clear the pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
    internal static void LoadAndPrepareLevel(int scene, int lvl)
    {
        LevelSettings.PrepareLevel(lvl);
        Time.timeScale = 1f;
        GameSettings.GamePause = false;
        SceneManager.LoadScene(scene);
    }

    internal static void LoadMenu()
    {
        Time.timeScale = 1f;
        GameSettings.GamePause = false;
        SceneManager.LoadScene(0);
    }
}
