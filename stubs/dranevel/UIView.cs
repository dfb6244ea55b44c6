// Stand-in for the maker's framework (dranevel.UI): views, alerts, elements and scrolling lists.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace dranevel.UI
{
    /// <summary>A screen or panel; the hooks are protected internal so the controller can call them.</summary>
    public class UIView : MonoBehaviour
    {
        public List<VisualElement> Elements = new List<VisualElement>();

        protected internal virtual void OnInit()
        {
        }

        protected internal virtual void OnActivate()
        {
            gameObject.SetActive(true);
        }

        protected internal virtual void OnDeactivate()
        {
            gameObject.SetActive(false);
        }

        public void Activate(string transition)
        {
            OnActivate();
        }

        public void Deactivate(string transition)
        {
            OnDeactivate();
        }
    }

    public class UIAlert : UIView
    {
    }

    public class VisualElement : MonoBehaviour
    {
    }

    public class ListElement : VisualElement
    {
    }

    /// <summary>
    /// A scrolling list: added elements become children of the list's own object, laid out in a column from its
    /// position down, each row as high as its LayoutElement's preferred height, else its RectTransform's.
    /// </summary>
    public class UIList : MonoBehaviour
    {
        public ScrollRect Scroll;

        private readonly List<ListElement> _elements = new List<ListElement>();
        private float _bottom;

        public void AddListElement(ListElement element)
        {
            element.transform.SetParent(transform);
            LayoutElement layout = element.GetComponent<LayoutElement>();
            float height = layout != null ? layout.preferredHeight : ((RectTransform)element.transform).sizeDelta.y;
            element.transform.localPosition = new Vector3(0, -_bottom - height / 2, 0);
            _bottom += height;
            _elements.Add(element);
        }

        public void ClearElements()
        {
            foreach (ListElement element in _elements)
            {
                Destroy(element.gameObject);
            }
            _elements.Clear();
            _bottom = 0;
        }
    }
}
