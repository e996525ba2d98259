// Stand-in for the engine's SceneManager: scenes are the builders the host registered.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The scene is replaced at the end of the current frame.
    public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
}
