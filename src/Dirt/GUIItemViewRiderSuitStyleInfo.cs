/*
 * Item view for one suit style; its obsolete Buy only logs a warning and changes nothing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRiderSuitStyleInfo : GUIDBItemView
	{
		public RiderSuitStyleInfo styleInfo { get { return GetItem<RiderSuitStyleInfo>(); } }

		//
		//	UI
		//

		[System.Obsolete]
		public void Buy()
		{
			Debug.LogWarning("Obsolete");
		}
	}
}
