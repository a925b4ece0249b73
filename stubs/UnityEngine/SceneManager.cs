// Stands in for the Unity engine: scene loading. The host registers each scene as code (Engine.AddScene).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.loads.Add((sceneName, mode));
        }
    }
}
