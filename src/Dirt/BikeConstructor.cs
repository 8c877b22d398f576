/*
 * Builds a bike from BikeData under this object. For every part, the part info's "Prefab" is cloned
 * here; each BikePartModel in it is hung on its point (the transform at the model's path under this
 * object; a leading '/' is ignored and an empty path means this object), given its stored local pose
 * and its style material for materialIndex. Then every BikeConstructorComponent under this object
 * runs Init, lowest priority first, with this transform and the transforms here by name; those
 * marked physics run only when this object has a Rigidbody, so menu and icon bikes skip them.
 * A new Reconstruct first removes what the previous one made, and reconstructed is raised at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikeConstructor : MonoBehaviour {
		public event Action reconstructed;

		public int materialIndex;

		List<BikePartModel> _models = new List<BikePartModel>();
		List<GameObject> _createdObjects = new List<GameObject>();

		public IList<BikePartModel> models { get { return _models.AsReadOnly(); } }

		public void Reconstruct(BikeData bikeData) {
			Clear();

			foreach (BikePartData partData in bikeData.parts) {
				CreatePart(partData);
			}

			InitComponents();

			if (reconstructed != null) {
				reconstructed();
			}
		}

		void Clear() {
			// Detached first, so the points of the next build do not see objects waiting to be destroyed.
			foreach (GameObject createdObject in _createdObjects) {
				if (createdObject != null) {
					createdObject.transform.parent = null;
					Destroy(createdObject);
				}
			}
			_createdObjects.Clear();
			_models.Clear();
		}

		void CreatePart(BikePartData partData) {
			GameObject prefab = DBUtils.LoadPrefab(partData.partInfo);
			if (prefab == null) {
				Debug.LogErrorFormat("No prefab for bike part {0}", partData.partInfo);
				return;
			}

			GameObject partObject = ObjectUtils.Clone(prefab);
			partObject.name = prefab.name;
			TransformUtils.ResetPRS(partObject.transform, transform);
			_createdObjects.Add(partObject);

			foreach (BikePartModel model in partObject.GetComponentsInChildren<BikePartModel>(true)) {
				model.transform.parent = GetPoint(model.path);
				model.InitLocalTransform();
				_models.Add(model);
				_createdObjects.Add(model.gameObject);

				new IntiBikePartMaterialJob(this, model, partData.styleInfo, partData.styleColors, materialIndex, true).Start();
			}
		}

		Transform GetPoint(string path) {
			string pointPath = path == null ? string.Empty : path.TrimStart('/');
			if (pointPath.Length == 0) {
				return transform;
			}

			Transform point = transform.Find(pointPath);
			if (point == null) {
				Debug.LogErrorFormat("Bike doesnt have point with path \"{0}\"", path);
				return transform;
			}
			return point;
		}

		void InitComponents() {
			var points = new Dictionary<string, Transform>();
			foreach (Transform point in GetComponentsInChildren<Transform>(true)) {
				if (!points.ContainsKey(point.name)) {
					points.Add(point.name, point);
				}
			}

			bool hasPhysics = GetComponent<Rigidbody>() != null;

			var components = System.Linq.Enumerable.OrderBy(GetComponentsInChildren<BikeConstructorComponent>(true), c => c.priority);
			foreach (BikeConstructorComponent component in components) {
				if (component.physics && !hasPhysics) {
					continue;
				}
				component.Init(transform, points);
			}
		}
	}
}
