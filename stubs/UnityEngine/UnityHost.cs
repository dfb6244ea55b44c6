// Stand-in for the Unity engine (UnityEngine): the player's side, which Unity has no API for; called only by host/ and tests/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>Build index = registration order. The build runs with Awake deferred until it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.Scenes.Add((name, build));
        }

        /// <summary>Takes the (inactive) object out of the scene as an asset and makes it active without waking it; a path
        /// (null for none) lets Resources.Load find it.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            MarkAsset(prefab);
            prefab.ActiveSelf = true;
            if (path != null)
            {
                Engine.Prefabs[path] = prefab;
            }
        }

        private static void MarkAsset(GameObject go)
        {
            go.IsAsset = true;
            Engine.Objects.Remove(go);
            go.Children.ForEach(MarkAsset);
        }

        public static void SetResourcesFolder(string dir)
        {
            Resources.Folder = dir;
        }

        /// <summary>Creates the folder and loads PlayerPrefs.json from it if present.</summary>
        public static void SetDataFolder(string dir)
        {
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;
            PlayerPrefs.Load();
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, then pending destroys.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Engine.Clock += deltaTime;
            Engine.Frame++;
            Input.BeginFrame();
            List<MonoBehaviour> behaviours = Engine.Behaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => Engine.Runs(b) && !b.Started))
            {
                b.Started = true;
                Engine.Send(b, "Start");
            }
            Send(behaviours, "Update");
            Engine.StepRoutines();
            Send(behaviours, "LateUpdate");
            Engine.FlushDestroys();
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (Engine.Runs(b) && b.Started)
                {
                    Engine.Send(b, message);
                }
            }
        }

        /// <summary>Button 0's down/up edges are computed at the next frame and last that frame.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.Held = held;
        }

        /// <summary>GetKeyDown and GetKey are true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Pressed.Add(key);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Engine.Behaviours().Where(Engine.Runs))
            {
                Engine.Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>Layer names; index = position.</summary>
        public static void SetAnimatorLayers(Animator animator, string[] layers)
        {
            animator.Layers = layers;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>Empties the world so the next test starts clean (the folders stay set).</summary>
        public static void Reset()
        {
            Engine.Objects.ToList().ForEach(Engine.DestroyNow);
            Engine.Doomed.Clear();
            Engine.Prefabs.Clear();
            Engine.Scenes.Clear();
            Engine.ActiveScene = -1;
            Engine.Clock = 0;
            PlayerPrefs.Values.Clear();
            SetMouse(Vector3.zero, false);
            Input.Pressed.Clear();
            Input.BeginFrame();
            Time.deltaTime = 0;
        }

        public static void Seed(int seed)
        {
            Random.Source = new System.Random(seed);
        }
    }
}
