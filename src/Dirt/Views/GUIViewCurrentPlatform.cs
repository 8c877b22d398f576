/*
 * View actions that open the platform helper's support, app update and rate-us links. The helper
 * is fetched in OnShow, so these actions rely on the view having been shown.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
    public class GUIViewCurrentPlatform : GUIView
    {
        private CurrentPlatformHelper _helper;

        protected override void OnShow()
        {
            _helper = AppModules.GetInstance<CurrentPlatformHelper>();
        }

        public void ContactWithUs()
        {
            Application.OpenURL(_helper.supportLink);
        }

        public void GoToAppUpdate()
        {
            Application.OpenURL(_helper.appUpdateUrl);
        }

        public void RateUs()
        {
            Application.OpenURL(_helper.rateUsUrl);
        }
    }
}
