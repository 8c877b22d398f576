/*
 * Smile panel for one ride player. It finds the RideUnitSmiles on the player's unit lazily and
 * caches it until the item is cleared. Static smile events from every unit are filtered to this
 * unit, refresh the view, and are re-raised as the usedSmile and clearSmile instance events.
 */
using System;

using UnityEngine;


namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRidePlayerSmiles : GUIItemView
	{
        public event Action usedSmile;
        public event Action clearSmile;

        RideUnitSmiles _smiles;

        #region Properties
        public IRidePlayer player { get { return GetItem<IRidePlayer>(); } }
        public RideUnit unit { get { return player.unit; } }
        public RidePlayerData playerData { get { return player.playerData; } }

        /// <summary>
        /// Returns an empty array when the player has no data, so callers can iterate without a
        /// null check.
        /// </summary>
        public SmileInfo[] smiles { get { return playerData == null ? ArrayUtils.EmptyArray<SmileInfo>() : playerData.smilesPackInfo.smiles; } }

        public RideUnitSmiles unitSmiles { get { CheckSmiles(); return _smiles; } }
        /// <summary>
        /// True while usages remain; for example, 1 used of 3 allowed gives true.
        /// </summary>
        public bool hasSmilesToUse { get { return unitSmiles.currenUsages < unitSmiles.maxUsages; } }

        public SmileInfo lastUsedSmile { get { return unitSmiles.lastSmileUsage; } }
        public bool hasUsedSmile { get { return lastUsedSmile != null; } }
        public override bool sourceEnabled { get { return base.sourceEnabled && unitSmiles != null; } }
        #endregion

        void CheckSmiles()
        {
            // The lookup repeats on each access until the unit exists and carries the component.
            if (_smiles == null && unit != null)
                _smiles = unit.GetComponent<RideUnitSmiles>();
        }

        protected override void OnClear()
        {
            // Forgets the cached component so that a new item looks up its own unit.
            _smiles = null;
        }

        void OnEnable()
        {
            RideUnitSmiles.unitUsedSmile += OnUnitUsedSmile;
            RideUnitSmiles.unitClearSmile += OnUnitClearSmile;
        }

        void OnDisable()
        {
            RideUnitSmiles.unitUsedSmile -= OnUnitUsedSmile;
            RideUnitSmiles.unitClearSmile -= OnUnitClearSmile;
        }

        void OnUnitUsedSmile(RideUnitSmiles target)
        {
            // A use event is forwarded only when a smile is actually set, and a clear event only
            // once it is gone.
            if (unitSmiles == target && hasUsedSmile)
            {
                OnBehaviourUpdated();
                usedSmile.SafeInvoke();
            }
        }

        void OnUnitClearSmile(RideUnitSmiles target)
        {
            if (unitSmiles == target && !hasUsedSmile)
            {
                OnBehaviourUpdated();
                clearSmile.SafeInvoke();
            }
        }
    }
}
