/*
 * View action that opens the current platform's support link and does nothing when the helper
 * lookup returns null.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewContactWithUs : GUIView
    {
        public void ContactWithUs()
        {
            var platformHelper = AppModules.GetInstance<CurrentPlatformHelper>();
            if (platformHelper != null)
                Application.OpenURL(platformHelper.supportLink);
        }
    }
}
