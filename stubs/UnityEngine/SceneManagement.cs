// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes registered by the host, loaded at once.
namespace UnityEngine
{
    /// <summary>Progress rises to 0.9 over a second of frames and holds there until allowSceneActivation is set,
    /// which loads the scene right away.</summary>
    public class AsyncOperation
    {
        private readonly int _scene;
        private readonly float _start = Engine.Clock;

        internal AsyncOperation(int scene)
        {
            _scene = scene;
        }

        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : System.Math.Min(0.9f, 0.9f * (Engine.Clock - _start));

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
