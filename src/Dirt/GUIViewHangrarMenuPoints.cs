/*
 * View that lists the hangar's main menu points and reports whether any of their menu elements is
 * unlocked.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewHangrarMenuPoints : GUIView
    {
        public HangarMenuPoint[] points
        {
            get { return HangarMenu.instance.mainMenuPoints; }
        }

        public bool hasUnlockedPoints
        {
			get { return points.Any(p => p.menuElementInfo.IsUnlocked()); }
        }
    }
}
