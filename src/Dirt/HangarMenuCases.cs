/*
 * Builds one case slot view under each KeyPointDBItem found among its children, inactive ones
 * included. It is registered as the shared instance while enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarMenuCases : MonoBehaviour
	{
		public static event Action currentCaseChanged;
		public static HangarMenuCases instance;
		public GameObject slotPrefab;

		List<HangarCaseSlot> _slots = new List<HangarCaseSlot>();
		List<KeyPointDBItem> _points = new List<KeyPointDBItem>();

		void Awake()
		{
			GetComponentsInChildren(true, _points);
			foreach (var point in _points)
			{
				var cloned = slotPrefab.CloneTo(point.transform);
				var slotView = cloned.GetComponentInChildren<HangarCaseSlot>();
				// Direct cast: the point's item must be a GameCaseSlotInfo, otherwise this throws.
				slotView.slotInfo = (GameCaseSlotInfo)point.item;
				_slots.Add(slotView);
			}
		}

		void OnEnable()
		{
			MonoBehaviourUtils.CheckInstance (this, ref instance);
		}

		void OnDisable()
		{
			GameUtils.ClearInstance (this, ref instance);
		}
	}
}
