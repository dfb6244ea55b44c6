// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): UI components and events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> Calls = new List<UnityAction>();

        /// <summary>How many first calls were wired while a scene was built: Unity's persistent (inspector) calls.</summary>
        internal int Persistent;

        /// <summary>Removes the calls added at run time; the persistent ones stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            Calls.RemoveRange(Persistent, Calls.Count - Persistent);
        }

        /// <summary>A copy whose listeners on cloned components are re-bound to the clones.</summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.Calls = Calls.Select(call => call.Target is Object t && map.TryGetValue(t, out Object clone)
                ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), clone, call.Method) : call).ToList();
            return copy;
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
            if (Engine.Building)
            {
                Persistent = Calls.Count;
            }
        }

        /// <summary>Calls each listener; an exception is printed as for a script message.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                Engine.Run(() => call());
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Stored exactly as given: nothing clamps it to a range and no onValueChanged event is
        /// raised, both of which Unity's Slider does when the value is set.
        /// </summary>
        public float value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
        /// <summary>
        /// Always zero in this stub, with no setter; Unity's ScrollRect velocity can be set and
        /// changes as the content scrolls.
        /// </summary>
        public Vector2 velocity { get; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; } = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; }
        public Vector2 spacing { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight { get; set; }
    }

    public class Shadow : UIBehaviour
    {
        public Vector2 effectDistance { get; set; }
    }

    public class Outline : Shadow
    {
    }
}
