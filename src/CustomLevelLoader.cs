/*
 * Loads a Unity scene by name through SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public static class CustomLevelLoader
{
    public static void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }
}
