// Stand-in for Unity's Application, Resources and SceneManager: scene loads go through the scenes the host registers
// with Engine.RegisterScene; OpenURL and Quit are printed.
namespace UnityEngine
{
    public static class Application
    {
        public static string bundleIdentifier = "com.Company.ProductName";
        public static string productName = "ProductName";

        public static int loadedLevel
        {
            get { return Engine.ActiveSceneIndex; }
        }

        public static string loadedLevelName
        {
            get { return Engine.ActiveSceneName; }
        }

        public static bool isPlaying
        {
            // Always true here, whereas in Unity this is false in the editor outside Play mode.
            get { return true; }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index, false);
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(Engine.SceneIndex(name), false);
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            Engine.Out("OpenURL: " + url);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return Engine.resources.TryGetValue(path, out o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is already complete when returned, while Unity's operation
            // finishes over later frames.
            return new AsyncOperation { progressValue = 1f, done = true };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(Engine.SceneIndex(sceneName), false);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoad(Engine.SceneIndex(sceneName), true);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.RequestLoad(sceneBuildIndex, true);
        }
    }
}
