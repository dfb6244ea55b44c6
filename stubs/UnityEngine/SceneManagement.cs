// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes registered by the host, loaded at once.
namespace UnityEngine
{
    /// <summary>Holds at 0.9 until allowSceneActivation is set, which loads the scene right away.</summary>
    public class AsyncOperation
    {
        private readonly int _scene;

        internal AsyncOperation(int scene)
        {
            _scene = scene;
        }

        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0.9f;

        public bool allowSceneActivation
        {
            set
            {
                if (value && !isDone)
                {
                    isDone = true;
                    Engine.LoadScene(_scene);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(Engine.SceneIndex(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation(Engine.SceneIndex(sceneName));
        }
    }
}
