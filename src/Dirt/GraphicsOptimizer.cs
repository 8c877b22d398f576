/*
 * Builds optimized copies of a hierarchy by merging the meshes of "simple" objects into one mesh
 * per shared material. An object is simple when it and every ancestor below the root carry only
 * allowed component types. A non-simple object whose ancestors are all simple is a complicated
 * root and is cloned whole, and colliders on simple objects are cloned with everything but
 * Transform and Collider stripped. The source root is moved to the origin while meshes are baked
 * so that world matrices are relative to it, then restored. The other public methods expose the
 * same classification as separate queries.
 */
namespace Vellatix.Dirt
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public static class GraphicsOptimizer
	{
		/// <summary>
		/// Default allowed types; each method copies this array into a new list before adding
		/// caller types, so caller types never accumulate here.
		/// </summary>
		public static Type[] simpleComponents = new[] { typeof(Transform), typeof(MeshRenderer), typeof(MeshFilter), typeof(Collider) };

		public static GameObject OptimizeGameObject(GameObject source, Type[] simpleTypes)
		{
			Transform sourceRoot = source.transform;
			List<Type> currentSimpleTypes = new List<Type>(simpleComponents);
			if (simpleTypes != null)
				currentSimpleTypes.AddRange(simpleTypes);

			Vector3 oldPos = sourceRoot.position;
			Quaternion oldRot = sourceRoot.rotation;
			// The pose is zeroed so localToWorldMatrix below is relative to the root; scale is
			// left as is here, unlike in CreateOptimizedMeshes.
			sourceRoot.position = Vector3.zero;
			sourceRoot.rotation = Quaternion.identity;

			Transform root = new GameObject(sourceRoot + "_Optimized").transform;

			// Renderers with no shared material are dropped, and so are any under a non-simple
			// object.
			IEnumerable<Renderer> renderers = sourceRoot.GetComponentsInChildren<Renderer>().Where(r => r.sharedMaterial != null && IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes));
			Dictionary<Material, Renderer[]> materialsToRenderers = renderers.ToGroupDictionary(r => r.sharedMaterial);
			LinkedList<Collider> colliders = sourceRoot.GetComponentsInChildren<Collider>().Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes)).ToLinkedList();

			foreach (KeyValuePair<Material, Renderer[]> pair in materialsToRenderers)
			{
				Material material = pair.Key;

				GameObject group = new GameObject("Group_" + material.name);
				group.transform.ResetPRS(root);
				Mesh mesh = new Mesh();
				mesh.name = material.name;

				List<CombineInstance> combine = new List<CombineInstance>();
				foreach (Renderer renderer in pair.Value)
				{
					MeshFilter meshFilter = renderer.GetComponent<MeshFilter>();
					// Renderers without a filter or mesh add nothing; if every renderer in a group
					// is skipped, the group still gets an empty mesh.
					if (meshFilter == null || meshFilter.sharedMesh == null)
						continue;
					combine.Add(new CombineInstance
					{
						mesh = meshFilter.sharedMesh,
						transform = renderer.transform.localToWorldMatrix,
					});
				}

				// mergeSubMeshes and useMatrices are both true, so the result is a single submesh
				// with each piece's transform baked into its vertices.
				mesh.CombineMeshes(combine.ToArray(), true, true);

				mesh.RecalculateNormals();



				MeshRenderer resultRenderer = group.AddComponent<MeshRenderer>();
				MeshFilter resultMeshFilter = group.AddComponent<MeshFilter>();
				resultMeshFilter.sharedMesh = mesh;
				resultRenderer.sharedMaterial = material;
			}

			// Example: Root > A (Transform only) > B (has an extra component) > C (Transform
			// only). B is a complicated root because its parent A is simple. C is not, because the
			// walk from C's parent reaches B, and C's renderer is also excluded from merging for
			// the same reason.
			Transform[] complicated = sourceRoot.GetComponentsInChildren<Transform>().Where(t => t != sourceRoot && IsComplecatedObjectRoot(t, sourceRoot, currentSimpleTypes)).ToArray();
			foreach (Transform c in complicated)
			{
				Transform wrapper = new GameObject("Complicated_" + c.name).transform;
				wrapper.parent = root;
				// The wrapper takes the original parent's world pose, and the clone then gets the
				// original world pose, so placement relative to the root is kept; the wrapper's
				// scale is not copied.
				wrapper.position = c.parent.position;
				wrapper.rotation = c.parent.rotation;
				Transform newC = c.Clone().transform;
				newC.name = c.name;
				newC.parent = wrapper;
				newC.position = c.position;
				newC.rotation = c.rotation;
			}

			Transform collidersGroup = new GameObject("Colliders").transform;
			collidersGroup.ResetPRS(root);
			foreach (Collider c in colliders)
			{
				GameObject newC = c.gameObject.Clone();

				// Every component other than a Transform or a Collider is removed from the clone,
				// so it carries collision only.
				foreach (Component component in newC.GetComponents<Component>())
				{
					if (component is Transform || component is Collider)
						continue;
					
					UnityEngine.Object.DestroyImmediate(component);
				}

				newC.transform.parent = collidersGroup;
				newC.transform.position = c.transform.position;
				newC.transform.rotation = c.transform.rotation;
				// lossyScale is used so the clone keeps the world size it had under its original
				// parents.
				newC.transform.localScale = c.transform.lossyScale;
			}

			// The meshes were baked around the origin, so placing the result at the source's old
			// pose lines it up with the source.
			sourceRoot.position = oldPos;
			sourceRoot.rotation = oldRot;

			root.position = oldPos;
			root.rotation = oldRot;

			return root.gameObject;
		}


		/// <summary>
		/// Walks from the component's own transform up to, but not including, sourceRoot, so the
		/// root's components are never checked. A component outside the hierarchy walks until null
		/// and returns true.
		/// </summary>
		public static bool IsObjectSimpleInHierarchyAndSelf(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
		{
			for (Transform t = component.transform; t != null && t != sourceRoot; t = t.parent)
			{
				if (!IsObjectSimpleInSelf(t, simpleTypes))
					return false;
			}
			return true;
		}

		public static bool IsObjectInSimpleHierarchy(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
		{
			// Starts at the parent, so for a direct child of sourceRoot the loop ends at once and
			// the result is true.
			return IsObjectSimpleInHierarchyAndSelf(component.transform.parent, sourceRoot, simpleTypes);
		}

		public static bool IsComplecatedObjectRoot(Component component, Transform sourceRoot, IEnumerable<Type> simpleTypes)
		{
			return !IsObjectSimpleInSelf(component, simpleTypes) &&
				IsObjectInSimpleHierarchy(component, sourceRoot, simpleTypes);
		}

		public static bool IsObjectSimpleInSelf (Component component, IEnumerable<Type> simpleTypes)
		{
			Component[] components = component.GetComponents<Component>();
			// True only if every component on the object passes CanConvert against at least one
			// listed type. Under the defaults, an object with only a Transform and a MeshRenderer
			// counts as simple.
			return components.All(c => simpleTypes.Any(t => c.GetType().CanConvert(t)));
		}

		/// <summary>
		/// Only the root's children are searched, so a renderer on sourceRoot itself is never
		/// returned.
		/// </summary>
		public static IList<Renderer> GetSimpleRendererObjects (Transform sourceRoot, bool includeAll, params Type[] simpleTypes)
		{
			List<Type> currentSimpleTypes = new List<Type>(simpleComponents);
			if (simpleTypes != null)
				currentSimpleTypes.AddRange(simpleTypes);

			IEnumerable<Transform> children = sourceRoot.GetChildren();
			return children
				.SelectMany(t => t.GetComponentsInChildren<Renderer>())
				.Where(r => r.sharedMaterial != null || includeAll != false)
				.Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes))
				.ToList();
		}

		public static IList<OptimizedMesh> CreateOptimizedMeshes(GameObject source, params Type[] simpleTypes)
		{
			Transform sourceRoot = source.transform;

			List<OptimizedMesh> result = new List<OptimizedMesh>();

			Vector3 oldPos = sourceRoot.position;
			Quaternion oldRot = sourceRoot.rotation;
			Vector3 oldScale = sourceRoot.localScale;
			sourceRoot.position = Vector3.zero;
			sourceRoot.rotation = Quaternion.identity;
			// Scale is reset as well, so the meshes come out in the root's unscaled local space;
			// they are returned as data, and scaleInLightmap is left at 0.
			sourceRoot.localScale = Vector3.one;

			// params gives an empty array rather than null when no types are passed, and
			// GetSimpleRendererObjects adds the defaults itself.
			IList<Renderer> renderers = GetSimpleRendererObjects(sourceRoot, false, simpleTypes);
			Dictionary<Material, Renderer[]> materialsToRenderers = renderers.ToGroupDictionary(r => r.sharedMaterial);

			foreach (KeyValuePair<Material, Renderer[]> pair in materialsToRenderers)
			{
				Material material = pair.Key;
				Renderer[] rendererGroup = pair.Value;

				Mesh mesh = new Mesh();
				mesh.name = material.name;

				List<CombineInstance> combine = new List<CombineInstance>();
				foreach (Renderer renderer in rendererGroup)
				{
					MeshFilter meshFilter = renderer.GetComponent<MeshFilter>();
					if (meshFilter == null || meshFilter.sharedMesh == null)
						continue;
					combine.Add(new CombineInstance
					{
						mesh = meshFilter.sharedMesh,
						transform = renderer.transform.localToWorldMatrix,
					});
				}

				mesh.CombineMeshes(combine.ToArray(), true, true);

				mesh.RecalculateNormals();

				result.Add(new OptimizedMesh { material = material, mesh = mesh });
			}

			sourceRoot.position = oldPos;
			sourceRoot.rotation = oldRot;
			sourceRoot.localScale = oldScale;

			return result;
		}

		public static IEnumerable<Collider> GetCollidersFromSimpleObjects(GameObject source, Type[] simpleTypes)
		{
			Transform sourceRoot = source.transform;
			List<Type> currentSimpleTypes = new List<Type>(simpleComponents);
			if (simpleTypes != null)
				currentSimpleTypes.AddRange(simpleTypes);

			IEnumerable<Transform> children = sourceRoot.GetChildren();
			// The query is lazy: the hierarchy is read when the result is enumerated, not when
			// this method returns.
			IEnumerable<Collider> result = children
				.SelectMany(t => t.GetComponentsInChildren<Collider>())
				.Where(r => IsObjectSimpleInHierarchyAndSelf(r, sourceRoot, currentSimpleTypes));
			
			return result;
		}

		public static IEnumerable<Transform> GetComplicatedObjects(GameObject source, Type[] simpleTypes)
		{
			Transform sourceRoot = source.transform;
			List<Type> currentSimpleTypes = new List<Type>(simpleComponents);
			if (simpleTypes != null)
				currentSimpleTypes.AddRange(simpleTypes);

			IEnumerable<Transform> children = sourceRoot.GetChildren();
			// GetComponentsInChildren includes each child's own transform. The query is evaluated
			// lazily, like the collider query above.
			IEnumerable<Transform> result = children.SelectMany(t => t.GetComponentsInChildren<Transform>())
				.Where(t => IsComplecatedObjectRoot(t, sourceRoot, currentSimpleTypes));;
			
			return result;
		}

		public class OptimizedMesh
		{
			public Mesh mesh;
			public Material material;
			public float scaleInLightmap;
		}
	}
}
