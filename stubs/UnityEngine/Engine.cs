// Stand-in for the Unity engine (UnityEngine): the runtime behind the API (scene objects, messages, scenes, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float WakeAt;
            public int Frame;
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Live scene objects in creation order (prefab assets are not here).</summary>
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<(string Name, Action Build)> Scenes = new List<(string Name, Action Build)>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int ActiveScene = -1;
        internal static bool Building;
        internal static float Clock;
        internal static int Frame;

        /// <summary>Prints a script's exception as Unity's console would; the caller goes on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Exception: " + e);
            }
        }

        /// <summary>Calls a message found by name at any access level, if the script defines it.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!Methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                Methods[(type, message)] = method;
            }
            if (method != null)
            {
                Run(() => method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null));
            }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(g => g.Components).OfType<MonoBehaviour>().ToList();
        }

        internal static bool Runs(MonoBehaviour b)
        {
            return !b.Destroyed && b.Awoken && b.isActiveAndEnabled;
        }

        /// <summary>Runs pending Awakes of an active object's subtree, unless it is an asset or a scene is being built.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!Building && !go.IsAsset && go.activeInHierarchy)
            {
                Wake(go, true);
            }
        }

        private static void Wake(GameObject go, bool subtree)
        {
            foreach (MonoBehaviour b in go.Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.Awoken)
                {
                    b.Awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (GameObject child in subtree ? go.Children.ToArray() : new GameObject[0])
            {
                if (child.ActiveSelf)
                {
                    Wake(child, true);
                }
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { Owner = owner, Body = body };
            Routines.Add(r);
            Advance(r);
        }

        internal static void StepRoutines()
        {
            foreach (Routine r in Routines.ToArray())
            {
                if (!r.Owner || !r.Owner.gameObject.activeInHierarchy)
                {
                    Routines.Remove(r);
                }
                else if (r.Frame < Frame && Clock >= r.WakeAt)
                {
                    Advance(r);
                }
            }
        }

        private static void Advance(Routine r)
        {
            bool more = false;
            r.Frame = Frame;
            Run(() => more = r.Body.MoveNext());
            if (!more)
            {
                Routines.Remove(r);
            }
            else if (r.Body.Current is WaitForSeconds wait)
            {
                r.WakeAt = Clock + wait.Seconds;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                go.Parent?.Children.Remove(go);
                Kill(go);
            }
            else if (o is Component c)
            {
                c.gameObject.Components.Remove(c);
            }
            o.Destroyed = true;
        }

        private static void Kill(GameObject go)
        {
            go.Destroyed = true;
            go.Components.ForEach(c => c.Destroyed = true);
            go.Children.ForEach(Kill);
            Objects.Remove(go);
        }

        internal static void FlushDestroys()
        {
            Object[] doomed = Doomed.ToArray();
            Doomed.Clear();
            foreach (Object o in doomed.Where(o => o))
            {
                DestroyNow(o);
            }
        }

        internal static int SceneIndex(string name)
        {
            return Scenes.FindIndex(s => s.Name == name);
        }

        /// <summary>Destroys the current scene's objects at once, builds the new scene, then wakes it in creation order.</summary>
        internal static void LoadScene(int index)
        {
            // The whole load happens inside this call: Kill marks the old objects destroyed
            // without sending OnDisable or OnDestroy, and the new scene is built and woken before
            // returning; Unity finishes a LoadScene in the next frame and sends OnDestroy to the
            // old scene's scripts.
            Objects.ToList().ForEach(Kill);
            ActiveScene = index;
            Building = true;
            try
            {
                Scenes[index].Build();
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.Destroyed && go.activeInHierarchy)
                {
                    Wake(go, false);
                }
            }
        }

        /// <summary>Deep-clones the original's tree; references inside it point at the copies; Awake runs before returning.</summary>
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, parent?.gameObject, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every declared field is copied, private and non-serialized ones included;
                    // objects of plain classes are shared with the original, not copied. Unity's
                    // Instantiate copies only serialized fields and gives serializable class
                    // fields copies of their own.
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
                    }
                }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            AwakeTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { ActiveSelf = source.ActiveSelf, Parent = parent };
            parent?.Children.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.Components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Owner = go;
                go.Components.Add(copy);
                map[c] = copy;
            }
            source.Children.ForEach(child => CloneTree(child, go, map));
            return go;
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is UnityEvent e)
            {
                return e.CloneFor(map);
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Map(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
