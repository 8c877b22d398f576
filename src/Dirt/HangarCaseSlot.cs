/*
 * Data source for one case slot: assigning slotInfo notifies bound views, and the source is
 * enabled only while a slot info is set.
 */
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarCaseSlot : DataSource
	{
		public GameObject emptyPrefab;

		GameCaseSlotInfo _slotInfo;
		public GameCaseSlotInfo slotInfo
		{
			get { return _slotInfo; }
			set
			{
				_slotInfo = value;
				OnDataChanged ();
			}
		}

		public override bool sourceEnabled {
			get {
				return base.sourceEnabled && _slotInfo != null;
			}
		}
	}
}
