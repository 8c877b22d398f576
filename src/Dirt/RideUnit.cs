/*
 * Builds and owns the bike, rider and ragdoll objects of one ride participant. Init stores the
 * bike and rider data and destroys any existing objects. RecreateUnit then rebuilds the bike from
 * its prefab, creates or reuses the rider and, with auto-connect on, binds the rider's IK to the
 * bike. Crash replaces the rider with the ragdoll posed the same way. With _cache set, the rider
 * and ragdoll are deactivated and kept for reuse instead of destroyed, and coroutines can create
 * them ahead of time; enabled units sit in a static registry that FindUnit searches by player id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public partial class RideUnit : MonoBehaviour
	{
		#region Public data

		public event Action unitCleared;
		public event Action unitCrashed;

		#region data

		public BikeData bikeData
		{
			get { return _bikeData; }
		}

		public BikeConstructor bike
		{
			get { return _bike; }
		}

		public RiderData riderData
		{
			get { return _riderData; }
		}

		public Rider rider
		{
			get { return _rider; }
		}

		public RiderRagdoll riderRagdoll
		{
			get { return _riderRagdoll; }
		}

		public IRidePlayer ridePlayer
		{
			get { return _ridePlayer; }
			set { _ridePlayer = value; }
		}

		public string id
		{
			// Null when no player is assigned, so FindUnit(null) matches units without a player.
			get { return _ridePlayer == null ? null : _ridePlayer.playerId; }
		}

		#endregion

		/// <summary>
		/// Searches only enabled units, since OnEnable and OnDisable maintain the registry, and
		/// returns null if none matches.
		/// </summary>
		public static RideUnit FindUnit(string id)
		{
			return StaticItems<RideUnit>.items.FirstOrDefault(u => u.id == id);
		}

		#endregion

		#region Inspector

		[SerializeField]
		bool _autoConnect = true;

		/// <summary>
		/// When true, ClearComponent deactivates the rider and ragdoll instead of destroying them.
		/// </summary>
		[SerializeField]
		bool _cache = false;

		[SerializeField]
		string _riderPrefabKey = "Rider";

		[SerializeField]
		string _riderRagdollPrefabKey = "Ragdoll";

		[SerializeField]
		bool _riderReceiveShadows = true;

		[SerializeField]
		GameObject _bikePrefab;

		[SerializeField]
		string _bikePrefabKey = "Bike";

		[SerializeField]
		bool _bikeReceiveShadows = true;

		#endregion

		private BikeData _bikeData;
		private RiderData _riderData;

		private BikeConstructor _bike = null;
		private Rider _rider = null;
		private RiderRagdoll _riderRagdoll = null;

		private List<UnityEngine.Object> _cacheAssets = new List<UnityEngine.Object>();

		private IRidePlayer _ridePlayer = null;

		#region Init

		/// <summary>
		/// Awake calls the virtual Init, so subclasses set up before OnEnable runs.
		/// </summary>
		void Awake()
		{
			Init();
		}

		protected virtual void OnEnable()
		{
			StaticItemsUtils.AddToItems<RideUnit>(this);
		}

		protected virtual void OnDisable()
		{
			StaticItemsUtils.RemoveFromItems<RideUnit>(this);
		}

		protected virtual void Init()
		{
		}

		/// <summary>
		/// New data makes any built or cached objects out of date, so all of them are destroyed.
		/// </summary>
		public void Init(BikeData bikeData, RiderData riderData)
		{
			_bikeData = bikeData;
			_riderData = riderData;

			ClearCache();
		}

		#endregion

		#region Prefabs

		protected T CreatePrefab<T>(DBItem info, string key) where T : Component
		{
			return CreatePrefab<T>(info, key, Vector3.zero, Quaternion.identity);
		}

		protected T CreatePrefab<T>(DBItem info, string key, Vector3 position, Quaternion rotation) where T : Component
		{
			var prefab = DBUtils.LoadComponent<T>(info, key);
			var component = prefab.Clone(position, rotation);
			component.transform.parent = transform;

			return component;
		}

		/// <summary>
		/// The reference is set to null in every case, so a later PrepareComponent builds a new
		/// object.
		/// </summary>
		protected void DestroyComponent<T>(ref T component) where T : Component
		{
			if (component != null)
			{
				Destroy(component.gameObject);
			}

			component = null;
		}

		/// <summary>
		/// Creates only when the reference is null, which is how a cached instance gets reused.
		/// </summary>
		private void PrepareComponent<T>(ref T component, Func<T> create) where T : Component
		{
			if (component == null)
			{
				component = create();
			}
		}

		private void ChangeComponentActive(Component component, bool active)
		{
			if (component != null)
			{
				component.gameObject.ChangeActive(active);
			}
		}

		private void ClearComponent<T>(ref T component) where T : Component
		{
			if (_cache)
			{
				if (component != null)
				{
					// Переносим компонент в корень перед деактивацией
					// т.к. затренировать костное дерево игрока в другой игре не выйдет
					// лишний перенос лучше заранее
					component.transform.parent = transform;
				}

				ChangeComponentActive(component, false);
			}
			else
			{
				DestroyComponent(ref component);
			}
		}

		#endregion

		#region prefabs creation

		private RiderRagdoll CreateRagdoll()
		{
			RiderRagdoll ragdoll = CreatePrefab<RiderRagdoll>(_riderData.riderInfo, _riderRagdollPrefabKey, Vector3.zero, Quaternion.identity);
			ragdoll.Initialize();

			var constructor = ragdoll.GetComponent<Rider>();
			constructor.Init(_riderData);
			constructor.Reconstruct();

			// With &=, shadows stay on only where both the prefab and this setting allow them.
			ragdoll.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _riderReceiveShadows);

			return ragdoll;
		}

		private Rider CreateRider()
		{
			Rider rider = CreatePrefab<Rider>(_riderData.riderInfo, _riderPrefabKey);
			rider.Init(_riderData);
			rider.Reconstruct();

			rider.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _riderReceiveShadows);

			return rider;
		}

		/// <summary>
		/// Clones the prefab under this unit, reconstructs it from bikeData, and calculates stats
		/// if the bike has an IBikeDynamic.
		/// </summary>
		private BikeConstructor CreateBike()
		{
			var bikeObject = _bikePrefab.Clone();
			bikeObject.transform.parent = transform;

			var constructor = bikeObject.GetComponent<BikeConstructor>();
			constructor.Reconstruct(bikeData);

			bikeObject.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= _bikeReceiveShadows);

			IBikeDynamic dynamic = constructor.GetComponent(typeof(IBikeDynamic)) as IBikeDynamic;
			if (dynamic != null)
			{
				dynamic.CalculateStats(bikeData);
			}

			return constructor;
		}

		protected virtual void OnBikeCreated()
		{
		}

		#endregion

		#region Unit manipulation

		/// <summary>
		/// The order matters: old parts are cleared and unitCleared fires before the new bike is
		/// built. OnBikeCreated then lets subclasses look up bike parts before the rider is
		/// prepared and activated.
		/// </summary>
		public void RecreateUnit()
		{
			ClearComponent(ref _riderRagdoll);
			ClearComponent(ref _rider);

			DestroyComponent(ref _bike);

			unitCleared.SafeInvoke();

			_bike = CreateBike();
			OnBikeCreated();

			PrepareComponent(ref _rider, CreateRider);
			ChangeComponentActive(_rider, true);

			if (_autoConnect)
			{
				Connect();
			}
		}

		/// <summary>
		/// Does nothing unless both bike and rider exist; otherwise it binds the IK to the bike and
		/// resets the rider's transform against it.
		/// </summary>
		public void Connect()
		{
			if (_bike != null && _rider != null)
			{
				var ik = _rider.GetComponent<RiderIK>();
				ik.Init(_bike.transform);

				_rider.transform.ResetPRS(_bike.transform);
			}
		}

		public void Clear()
		{
			ClearCache();

			unitCleared.SafeInvoke();
		}

		/// <summary>
		/// Requires an existing rider; its pose is captured before the rider is cleared.
		/// </summary>
		public void Crash()
		{
			var pos = _rider.transform.position;
			var rot = _rider.transform.rotation;

			PrepareComponent(ref _riderRagdoll, CreateRagdoll);
			_riderRagdoll.transform.position = pos;
			_riderRagdoll.transform.rotation = rot;

			// Bones are copied before the rider is cleared, because without caching it is
			// destroyed.
			CopyBones(_rider.root, _riderRagdoll.GetComponent<Rider>().root);
			ClearComponent(ref _rider);
			ChangeComponentActive(_riderRagdoll, true);
			ClearComponent(ref _rider);

			unitCrashed.SafeInvoke();
		}

		/// <summary>
		/// Recurses by matching child names; a child with no match is skipped together with its
		/// subtree.
		/// </summary>
		private static void CopyBones(Transform from, Transform to)
		{
			to.AssignPRSFrom(from);

			foreach (var child in from.GetChildren())
			{
				var other = to.Find(child.name);
				if (other == null)
					continue;

				CopyBones(child, other);
			}
		}

		#endregion

		#region Cache

		/// <summary>
		/// Yields one frame per loaded asset, spreading the loading over frames, and keeps the
		/// references in _cacheAssets.
		/// </summary>
		public IEnumerator C_PrepareAssetsCache()
		{
			_cacheAssets.Clear();

			foreach (var asset in LoadCacheAssets())
			{
				_cacheAssets.Add(asset);
				yield return null;
			}
		}

		/// <summary>
		/// Only when caching is on: creates and deactivates the ragdoll, then the rider, waiting
		/// one frame after each step.
		/// </summary>
		public IEnumerator C_PrepareObjectsCache()
		{
			if (_cache)
			{
				PrepareComponent(ref _riderRagdoll, CreateRagdoll);
				yield return null;

				ChangeComponentActive(_riderRagdoll, false);
				yield return null;

				PrepareComponent(ref _rider, CreateRider);
				yield return null;

				ChangeComponentActive(_rider, false);
				yield return null;
			}
		}

		/// <summary>
		/// Destroys all three objects whatever the _cache setting.
		/// </summary>
		public void ClearCache()
		{
			DestroyComponent(ref _bike);
			DestroyComponent(ref _rider);
			DestroyComponent(ref _riderRagdoll);
		}

		#endregion

		#region preloadings

		/// <summary>
		/// Yields the prefab first, then one material at the given LOD for each bike part model
		/// that has materials.
		/// </summary>
		private IEnumerable<UnityEngine.Object> LoadBikeModels(DBItem item, int materialLod)
		{
			GameObject prefab = DBUtils.LoadPrefab(item);
			yield return prefab;

			foreach (var model in prefab.GetComponentsInChildren<BikePartModel>())
			{
				if (model.materials.Length > 0)
				{
					yield return model.LoadMaterial(materialLod);
				}
			}
		}

		#endregion
	}
}
