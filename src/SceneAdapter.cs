/*
 * Tracks, in two static strings, which of three named scenes is current and which one came before
 * it. Each Load method copies the current name into lastScene, sets the new name and loads the
 * scene by that name through SceneManager. The Check methods and GetLastSceneName only reflect
 * loads made through this class, since nothing else writes these fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAdapter
{
    private static string currentScene = "Main";
    /// <summary>
    /// Null until the first Load call, so every LastSceneIs check returns false and
    /// GetLastSceneName returns null until then.
    /// </summary>
    private static string lastScene;

    #region Load Scene
    public static void LoadMainScene()
    {
        // Loading the scene already current makes both names equal, e.g. Main then Main leaves
        // lastScene "Main".
        lastScene = currentScene;
        currentScene = "Main";
        SceneManager.LoadScene(currentScene);
    }

    public static void LoadAlgorithmsListScene()
    {
        lastScene = currentScene;
        currentScene = "AlgorithmsList";
        SceneManager.LoadScene(currentScene);
    }

    public static void LoadAlgorithmsScene()
    {
        lastScene = currentScene;
        currentScene = "Algorithms";
        SceneManager.LoadScene(currentScene);
    }
    #endregion

    #region Check Scene
    public static bool LastSceneIsMain()
    {
        return lastScene != null && lastScene == "Main";
    }

    public static bool LastSceneIsAlgorithmsList()
    {
        return lastScene != null && lastScene == "AlgorithmsList";
    }

    public static bool LastSceneIsAlgorithms()
    {
        return lastScene != null && lastScene == "Algorithms";
    }

    public static bool CurrentSceneIsMain()
    {
        return currentScene != null && currentScene == "Main";
    }

    public static bool CurrentSceneIsAlgorithmsList()
    {
        return currentScene != null && currentScene == "AlgorithmsList";
    }

    public static bool CurrentSceneIsAlgorithms()
    {
        return currentScene != null && currentScene == "Algorithms";
    }

    public static string GetLastSceneName()
    {
        return lastScene;
    }
    #endregion
}
