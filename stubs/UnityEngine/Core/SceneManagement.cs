// Engine stand-in: the one scene there is. Loading a scene clears the objects that were not kept.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public static class SceneManager
    {
        static Scene s_Active = new Scene { name = "Main" };
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single) EngineLoop.UnloadScene();
            s_Active = new Scene { name = sceneName };
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneName, mode); return new AsyncOperation(); }
    }
}
