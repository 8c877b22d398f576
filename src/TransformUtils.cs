/*
 * Extension helpers for Unity transforms. They walk children and ancestors, destroy or recreate
 * children, and reset or copy position, rotation and scale. They also convert scale and rotation
 * into a transform's space, write values only when they differ, build hierarchy paths and order
 * children by name. The methods that reset or copy return the transform, so calls can be chained.
 */
namespace Vellatix
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;

	public static class TransformUtils
	{
		#region Children

		public static void DestroyChildren(this Transform transform)
		{
			DestroyChildren(transform, true);
		}

		public static void DestroyChildren(this Transform transform, bool detach)
		{
			// Children are copied into a list first, since destroying or detaching them changes
			// childCount and indices during the loop.
			foreach(var child in transform.GetChildren().ToLinkedList())
			{
				child.DestroyGameObject(detach);
			}
		}

		/// <summary>
		/// Lazy: childCount is read on each step, so changing the children during enumeration
		/// shifts what is returned.
		/// </summary>
		public static IEnumerable<Transform> GetChildren(this Transform transform)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				yield return transform.GetChild(i);
			}
		}

		/// <summary>
		/// Appends to the given list without clearing it.
		/// </summary>
		public static void GetChildren(this Transform transform, List<Transform> list)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				list.Add(transform.GetChild(i));
			}
		}

		public static Transform[] GetChildrenArray(this Transform transform)
		{
			var result = new Transform[transform.childCount];
			for(int i = 0; i < transform.childCount; i++)
			{
				result[i] = transform.GetChild(i);
			}
			return result;
		}

		public static void ForEachChildren(this Transform transform, Action<Transform> action)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				action(transform.GetChild(i));
			}
		}

		public static void RecreateChild(this Transform parent, ref Transform child, string name = null)
		{
			string newName = name;
			if(child != null)
			{
				// The new child keeps the old child's name unless a name is given. It falls back
				// to 'child' when neither exists.
				if(newName.IsNullOrEmpty())
				{
					newName = child.name;
				}
				child.DestroyGameObject(true);
			}

			child = new GameObject(!newName.IsNullOrEmpty() ? newName : "child").transform;
			// The new object is parented, then reset to zero position, identity rotation and unit
			// scale.
			child.ResetPRS(parent);
		}

		#endregion

		#region Parents

		/// <summary>
		/// Yields the nearest parent first, up to the scene root. The transform itself is not
		/// included.
		/// </summary>
		public static IEnumerable<Transform> GetParents(this Transform transform)
		{
			var currentParent = transform.parent;
			while(currentParent != null)
			{
				yield return currentParent;
				currentParent = currentParent.parent;
			}
		}

		#endregion

		#region ResetTransform

		public static Transform ResetPR(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			return transform;
		}

		public static Transform ResetPR(this Transform transform, Transform parent)
		{
			// Setting parent through the property keeps the world pose, which the local reset then
			// overwrites.
			transform.parent = parent;
			return transform.ResetPR();
		}

		public static Transform ResetPRS(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			return transform;
		}

		public static Transform ResetPRS(this Transform transform, Transform parent)
		{
			transform.parent = parent;
			return transform.ResetPRS();
		}

		#endregion

		#region AssignTransform

		public static Transform AssignPRFrom(this Transform transform, Transform from)
		{
			transform.position = from.position;
			transform.rotation = from.rotation;
			return transform;
		}

		public static Transform AssignPRSFrom(this Transform transform, Transform from)
		{
			transform.position = from.position;
			transform.rotation = from.rotation;
			// Scale is copied as local scale, so it matches in world space only when both parents
			// have the same scale.
			transform.localScale = from.localScale;
			return transform;
		}

		public static Transform AssignFrom(this Transform transform, Transform from)
		{
			// The parent is set first, so the copied local scale refers to the same parent as the
			// source.
			transform.parent = from.parent;

			transform.position = from.position;
			transform.rotation = from.rotation;
			transform.localScale = from.localScale;

			return transform;
		}

		#endregion

		public static bool IsParentOf(this Transform transform, Transform other)
		{
			// Checks ancestors at any depth. A transform is not its own parent, so passing the
			// transform itself returns false.
			for(var parent = other.parent; parent != null; parent = parent.parent)
			{
				if(parent == transform)
				{
					return true;
				}
			}

			return false;
		}

		#region Scale

		public static Vector3 InverseTransformScale(this Transform transform, Vector3 scale)
		{
			// Multiplies componentwise with lossyScale.InverseValues() to map a world-space scale
			// into this transform's space.
			return Vector3.Scale(scale, transform.lossyScale.InverseValues());
		}

		#endregion

		#region Rotation

		public static Quaternion InverseRotation(this Transform transform, Quaternion rotation)
		{
			// Expresses a world rotation relative to this transform's world rotation.
			return Quaternion.Inverse(transform.rotation) * rotation;
		}

		public static Vector3 InverseTransformEulerAngles(this Transform transform, Vector3 angles)
		{
			return transform.InverseRotation(Quaternion.Euler(angles)).eulerAngles;
		}

		public static void CopyLossyScale(this Transform target, Transform source)
		{
			// Without a parent, local scale is world scale, so lossyScale is copied directly.
			// Otherwise it is first converted into the parent's space.
			if(target.parent == null)
			{
				target.localScale = source.lossyScale;
			}
			else
			{
				target.localScale = target.parent.InverseTransformScale(source.lossyScale);
			}
		}

		#endregion

		#region Changes

		/// <summary>
		/// Each Change method writes only when the value falls outside the tolerance. It returns
		/// true only when it wrote, so callers can skip dependent work.
		/// </summary>
		public static bool ChangePosition(this Transform transform, Vector3 position, float delta)
		{
			if(transform.position.Near(position, delta)) return false;

			transform.position = position;
			return true;
		}

		/// <summary>
		/// The overloads without a delta use Near's default tolerance.
		/// </summary>
		public static bool ChangePosition(this Transform transform, Vector3 position)
		{
			if(transform.position.Near(position)) return false;

			transform.position = position;
			return true;
		}

		public static bool ChangeLocalPosition(this Transform transform, Vector3 position, float delta)
		{
			if(transform.localPosition.Near(position, delta)) return false;

			transform.localPosition = position;
			return true;
		}

		public static bool ChangeLocalPosition(this Transform transform, Vector3 position)
		{
			if(transform.localPosition.Near(position)) return false;

			transform.localPosition = position;
			return true;
		}

		public static bool ChangeAngles(this Transform transform, Vector3 angles)
		{
			// Euler angles use a fixed tolerance of 0.001.
			if(transform.eulerAngles.Near(angles, 0.001f)) return false;

			transform.eulerAngles = angles;
			return true;
		}

		public static bool ChangeLocalAngles(this Transform transform, Vector3 angles)
		{
			if(transform.localEulerAngles.Near(angles, 0.001f)) return false;

			transform.localEulerAngles = angles;
			return true;
		}

		public static bool ChangeLocalScale(this Transform transform, Vector3 scale, float delta)
		{
			if(transform.localScale.Near(scale, delta)) return false;

			transform.localScale = scale;
			return true;
		}

		public static bool ChangeLocalScale(this Transform transform, Vector3 scale)
		{
			if(transform.localScale.Near(scale)) return false;

			transform.localScale = scale;
			return true;
		}

		#endregion

		#region GetPath

		public static string GetPath(this Transform transform)
		{
			return transform.GetPath(null);
		}

		public static string GetPath(this Transform transform, Transform root)
		{
			var path = new StringBuilder(100);
			// The path is built from the leaf upward, inserting each ancestor's name at the front.
			// Example: for A/B/C with root A, the result is /B/C. A null root walks to the scene
			// root and gives /A/B/C.
			path.Append('/');
			path.Append(transform.name);
			for(var p = transform.parent; p != null && p != root; p = p.parent)
			{
				path.Insert(0, p.name);
				path.Insert(0, '/');
			}

			return path.ToString();
		}

		#endregion

		#region Sort

		public static void SortChildrenByName(this Transform transform)
		{
			transform.SortChildrenByName(false);
		}

		public static void SortChildrenByName(this Transform transform, bool naturalCompare)
		{
			var i = 0;
			var children = transform.GetChildrenArray();
			// A natural compare pads each run of digits, so "Item2" sorts before "Item10".
			children.Sort(t => naturalCompare ? System.Text.RegularExpressions.Regex.Replace(t.name, @"\d+", m => m.Value.PadLeft(10, '0')) : t.name);
			// Sibling indices 0 to n-1 are assigned in sorted order, moving each child into place.
			foreach(var child in children)
			{
				child.SetSiblingIndex(i++);
			}
		}

		#endregion
	}
}
