// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, components, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of every engine object; a destroyed one compares equal to null.</summary>
    public class Object
    {
        internal bool Destroyed;
        private string _name = "";

        public string name
        {
            get { return (this is Component c ? c.gameObject : this)._name; }
            set { (this is Component c ? c.gameObject : this)._name = value; }
        }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) is false in this stub,
        /// whereas Unity's Equals treats a destroyed object as equal to null, as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.Doomed.Add(obj);
            }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, position, rotation, parent);
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool Started;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return Owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in Owner.Components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, methodName);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && Owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; the frame loop resumes it (null = next frame, or WaitForSeconds).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
            return new Coroutine();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal readonly List<GameObject> Children = new List<GameObject>();
        internal GameObject Parent;
        internal bool ActiveSelf = true;
        internal bool IsAsset;

        public GameObject(string name)
        {
            this.name = name;
            // This stub gives every new object a RectTransform as its first component, whereas
            // Unity creates a plain Transform.
            Components.Add(new RectTransform { Owner = this });
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => ActiveSelf;
        public bool activeInHierarchy => ActiveSelf && (Parent == null || Parent.activeInHierarchy);

        /// <summary>Activating runs the pending Awakes of the subtree.</summary>
        public void SetActive(bool value)
        {
            ActiveSelf = value;
            Engine.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        /// <summary>Self first, then the children depth-first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            return Enumerable.Repeat(GetComponent<T>(), 1).Concat(Children.Select(c => c.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Awake runs at once when the object is active (not during a scene build).</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Owner = this;
            Components.Add(c);
            Engine.AwakeTree(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.Find(g => g.name == name && g.activeInHierarchy);
        }
    }

    /// <summary>Position is the parent chain's positions plus the local one (no rotation or scale in the chain).</summary>
    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent => Owner.Parent?.transform;
        public int childCount => Owner.Children.Count;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            // World rotation is just the local rotation here and ignores the parents, whereas
            // Unity's rotation combines the rotations of the whole parent chain.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = value; }
        }

        public Transform GetChild(int index)
        {
            return Owner.Children[index].transform;
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Owner.Parent?.Children.Remove(Owner);
            Owner.Parent = p?.Owner;
            Owner.Parent?.Children.Add(Owner);
            position = world;
        }

        public int GetSiblingIndex()
        {
            // A root object has no Parent, so this throws here, and SetSiblingIndex does too,
            // whereas Unity gives the index among the scene's root objects.
            return Owner.Parent.Children.IndexOf(Owner);
        }

        /// <summary>Out-of-range indices are clamped.</summary>
        public void SetSiblingIndex(int index)
        {
            List<GameObject> siblings = Owner.Parent.Children;
            siblings.Remove(Owner);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), Owner);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = Quaternion.Multiply(localRotation, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
        }

        public void Translate(float x, float y, float z)
        {
            // Adds the offset straight to localPosition, whereas Unity's Translate moves along the
            // object's own rotated axes by default.
            localPosition = localPosition + new Vector3(x, y, z);
        }
    }

    /// <summary>Anchors and pivot at the centre: rect is sizeDelta around the origin, anchoredPosition is the local x,y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            set { SetCorners(value, Corner(1)); }
        }

        public Vector2 offsetMax
        {
            set { SetCorners(Corner(-1), value); }
        }

        private Vector2 Corner(float side)
        {
            return new Vector2(anchoredPosition.x + side * sizeDelta.x / 2, anchoredPosition.y + side * sizeDelta.y / 2);
        }

        private void SetCorners(Vector2 min, Vector2 max)
        {
            sizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            anchoredPosition = new Vector2((min.x + max.x) / 2, (min.y + max.y) / 2);
        }
    }
}
