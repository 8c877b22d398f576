/*
 * Builds a rider's visible body from RiderData. A skinned mesh is cloned from the suit's prefab,
 * bound by name to the bones under _root, given the suit material and textured with the chosen
 * style. Bone names are mapped in Awake. Reconstruct runs after Init, in Start, or whenever
 * partsChanged reports this rider's data. Listeners use reconstructed to react to each rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt
{
	public class Rider : MonoBehaviour
	{
		public string suitObjectKey = "Obj";
		public string materialKey = "Mat";

		public string styleTextureReferenceKey = "Obj";
		public string styleSpecularReferenceKey = "Specular";

		public string shaderSpecularKey = "_SpecGlossMap";

		[SerializeField]	private Transform _root;
		public event Action bikeChanged;
		public event Action reconstructed;

		//
		//	Data
		//

		private RiderData _data;
		private bool _reconstructed;
		/// <summary>
		/// Bone transforms under _root keyed by name, so a skin's bones can be matched by name.
		/// </summary>
		private Dictionary<string, Transform> _bones = new Dictionary<string,Transform>();
		private List<SkinnedMeshRenderer> _skins = new List<SkinnedMeshRenderer>();

		//
		//	Properties
		//

		public RiderData  data { get { return _data; } }
		public Transform root { get { return _root; } }
		public IList<SkinnedMeshRenderer> skins { get { return _skins.AsReadOnly (); } }

		//
		//	Unity Methods
		//

		void OnEnable()
		{
			RiderData.partsChanged += OnRiderPartsChanged;
		}

		void OnDisable()
		{
			RiderData.partsChanged -= OnRiderPartsChanged;
		}

		void Awake()
		{
			UpdateBones();
			GetComponentsInChildren(true, _skins);
		}

		public void UpdateBones()
		{
			_bones = _root.GetComponentsInChildren<Transform>(true)
				.ToUniqueDictionary(k => k.name);
		}

		public void Init(RiderData data)
		{
			// Init rejects data whose rider differs from the RiderInfo this object is registered
			// under.
			if (DBUtils.GetDBItem<RiderInfo>(this) != data.riderInfo)
			{
				throw new UnityException("Wrong rider data!!!");
			}
			_reconstructed = false;
			_data = data;

		}

		void Start()
		{
			// With no Init before Start, the rider shows the suit it is registered under, with the
			// style given by the one-argument RiderData constructor.
			if (_data == null)
			{
				_data = new RiderData(DBUtils.GetDBItem<RiderSuitInfo>(this));
				_reconstructed = false;
			}

			if (!_reconstructed)
			{
				Reconstruct();
			}
		}


		void OnRiderPartsChanged(RiderData changed)
		{
			if (changed == _data)
			{
				Reconstruct();
			}
		}

		public Transform GetBone(string name)
		{
			return _bones.GetValue(name);
		}

		IEnumerable<Transform> GetBones(IEnumerable<string> names)
		{
			foreach (var name in names)
			{
				yield return _bones.GetValue(name);
			}
		}

		public void Reconstruct()
		{
			// Every earlier skin is destroyed first, including those found in Awake, so after each
			// call _skins holds just the newly built one.
			_skins.ForEach(ComponentUtils.DestroyGameObject);
			_skins.Clear();

			//
			//	Create skinned mesh renderer
			//
			var refInfo = DBUtils.Load<ObjectRefInfo>(_data.suitInfo, suitObjectKey);
			var prefab = refInfo.GetTarget<GameObject>().GetComponent<SkinnedMeshRenderer>();
			var rendererModel = ObjectUtils.Clone(prefab);

			var material = DBUtils.Load<Material>(_data.suitInfo, materialKey);
			rendererModel.sharedMaterial = material;

			rendererModel.transform.parent = transform;

			// Bones are matched by name in the prefab's bone order, which the mesh's bone weights
			// index into. Any null entry is logged with the names missing from the map.
			var bones = GetBones(prefab.bones.Select(t => t.gameObject.name)).ToArray();
			if (bones.Any(b => b == null))
			{
				Debug.LogWarning("Empty bones: " + 
					(prefab.bones.Where(b => !_bones.ContainsKey(b.name))).PrintAll(b => b.name));
			}
			rendererModel.bones = bones;
			// The root bone uses the dictionary indexer, so a missing root name throws instead of
			// logging.
			rendererModel.rootBone = _bones[prefab.rootBone.gameObject.name];
			rendererModel.gameObject.layer = Layer.Rider;
			_skins.Add(rendererModel);

			SetStyle(rendererModel.gameObject);

			_reconstructed = true;
			reconstructed.SafeInvoke();
		}

		private void SetStyle(GameObject go)
		{
			var instance = go.GetComponent<MaterialInstance>(true);
			var material = instance.material;

			var style = _data.styleInfo;
			// A null style falls back to the suit's default. The specular texture is set only when
			// the shader has the property and the style supplies one.
			if (style == null)
			{
				style = data.suitInfo.GetDefaultStyle();
			}
			material.mainTexture = style.LoadFromReference<Texture>(styleTextureReferenceKey);

			if (material.HasProperty(shaderSpecularKey))
			{
				var specular = style.LoadFromReference<Texture>(styleSpecularReferenceKey);
				if (specular != null)
				{
					material.SetTexture(shaderSpecularKey, specular);
				}
			}
		}
	}
}
