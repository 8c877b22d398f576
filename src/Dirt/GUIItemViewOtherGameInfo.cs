/*
 * Item view for an entry about another game; its action opens the entry's link with
 * Application.OpenURL.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewOtherGameInfo : GUIDBItemView
    {
        public OtherGameInfo info
        {
            get { return GetItem<OtherGameInfo>(); }
        }

        public void OpenLink()
        {
            Application.OpenURL(info.link);
        }
    }
}
