/*
 * Adds a second, dirt material to every skin of the Rider on the same object. After each rebuild
 * it takes the new skins and loads the suit's Dirt material into a fresh MaterialInstanceData,
 * destroying the previous one. Then it reapplies the dirtEnabled state.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class RiderDirt : MonoBehaviour
	{
		public bool dirtEnabledDefault;

		MaterialInstanceData _materialData;

		List<SkinnedMeshRenderer> _dirtModels = new List<SkinnedMeshRenderer>();
		private Rider _rider;
		private bool? _dirtEnabled;

		/// <summary>
		/// Follows dirtEnabledDefault until assigned. Setting it before any rebuild changes nothing
		/// visible, because the skin list is still empty.
		/// </summary>
		public bool dirtEnabled { get { return _dirtEnabled == null ? dirtEnabledDefault : _dirtEnabled.Value; } set { _dirtEnabled = value; UpdateDirtEnbaled(); } }
		public IList<SkinnedMeshRenderer> dirtModels { get { return _dirtModels.AsReadOnly(); } }
		public Material material { get { return _materialData.material; } }

		void Awake()
		{
			_rider = GetComponent<Rider>();
		}

		void OnEnable()
		{
			_rider.reconstructed += OnReconstructed;
		}

		void OnDisable()
		{
			_rider.reconstructed -= OnReconstructed;
		}

		void OnDestroy()
		{
			_materialData.SafeCall(m => m.Destroy());
		}

		private void OnReconstructed()
		{
			_dirtModels.SetItems(_rider.skins);
			var suit = _rider.data.suitInfo;

			var material = DBUtils.Load<Material>(suit, "Dirt");

			_materialData.SafeCall(m => m.Destroy());
			_materialData = new MaterialInstanceData(material);
			UpdateDirtEnbaled();
		}

		private void UpdateDirtEnbaled()
		{
			foreach (var dirt in _dirtModels)
			{
				var mats = dirt.materials;
				// The material count gives the state: one material means no overlay and two means
				// overlay, so repeated calls never stack copies.
				if (dirtEnabled && mats.Length == 1)
				{
					dirt.materials = new Material[] { dirt.material, _materialData.material };
				}
				else if (!dirtEnabled && mats.Length == 2)
				{
					dirt.materials = new Material[] { dirt.material };
				}
			}
		}
	}
}
