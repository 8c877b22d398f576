/*
 * Holds a list item's bounds-check state as plain settable properties with no logic of their own.
 */
using UnityEngine;
using Vellatix;


namespace Vellatix.NGUI
{
	public class GUIItemViewListItemCheckBounds : GUIItemView
	{
		public Transform target { get; set; }

		public Vector3 targetLocalPosition { get; set; }

		public bool inInnerBounds { get; set; }

		public bool inOuterBounds { get; set; }

		public Vector3 direction { get; set; }

		public Vector3 innerClosestPosition { get; set; }

		public Vector3 outerClosestPosition { get; set; }
		
	}
}
