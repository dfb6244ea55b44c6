// Stand-in for the maker's framework (dranevel.UI): the view controller that initialises and shows/hides the scene's views by name.
using System.Collections.Generic;
using UnityEngine;

namespace dranevel.UI
{
    public class UIViewController : MonoBehaviour
    {
        public static UIViewController Instance;

        /// <summary>Every view of the scene, inactive ones too (filled by the scene).</summary>
        public List<UIView> Views = new List<UIView>();

        void Awake()
        {
            Instance = this;
            OnAwake();
            foreach (UIView view in Views)
            {
                view.OnInit();
            }
            OnActivate();
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnActivate()
        {
        }

        public UIView GetUIView(string name)
        {
            return Views.Find(view => view.name == name);
        }

        public static void ActivateUIView(string name)
        {
            Instance.GetUIView(name).OnActivate();
        }

        public static void DeactivateUIView(string name)
        {
            Instance.GetUIView(name).OnDeactivate();
        }
    }
}

public class AppNavigationController : dranevel.UI.UIViewController
{
}
