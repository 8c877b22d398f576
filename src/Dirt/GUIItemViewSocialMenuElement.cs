/*
 * Database item view for a social menu entry; it exposes the entry's platform and, when the UI
 * invokes the entry, hands it to SocialMenu.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    using Social;

    public class GUIItemViewSocialMenuElement : GUIDBItemView
    {
        public GUIItemViewSocialMenuElement() { }

        public SocialMenuElementInfo info
        {
            get { return GetItem<SocialMenuElementInfo>(); }
        }

        public SocialPlatformInfo platformInfo
        {
            get { return info.platform; }
        }

        public void InvokeMenuElement()
        {
            SocialMenu.InvokeMenuElement(info);
        }
    }
}
