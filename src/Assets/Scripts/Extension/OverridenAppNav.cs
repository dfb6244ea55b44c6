/*
 * Leaves full-screen on every activation before running base activation; Nav yields the shared
 * controller instance as this type, else null.
 */
using UnityEngine;

namespace dranevel.UI
{
    public class OverridenAppNav : global::AppNavigationController
    {
        protected override void OnActivate()
        {
            Screen.fullScreen = false;
            base.OnActivate();
        }

        public OverridenAppNav Nav { get { return UIViewController.Instance as OverridenAppNav; } }
    }
}
