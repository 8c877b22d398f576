// Stand-in for the Unity engine (UnityEngine.Transform): parent/children hierarchy with sibling order, local and
// world position/rotation/scale computed through the parent chain, point/direction conversions, Find by path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform() { }

		// --- local values ---
		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		// --- world values ---
		public Vector3 position
		{
			get => _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition;
			set => localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => _parent != null ? _parent.rotation * _localRotation : _localRotation;
			set => localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Scales are multiplied axis by axis and parent rotation is ignored, so under a rotated,
		/// non-uniformly scaled parent this differs from Unity's lossyScale, which comes from the
		/// full matrix; SetParent's kept scale is derived the same way.
		/// </summary>
		public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Matrix4x4 localToWorldMatrix => _parent != null ? _parent.localToWorldMatrix * Matrix4x4.TRS(_localPosition, _localRotation, _localScale) : Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		// --- conversions ---
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent != null ? _parent.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = _parent != null ? _parent.InverseTransformPoint(p) : p;
			return Divide(Quaternion.Inverse(_localRotation) * (v - _localPosition), _localScale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v)
		{
			Vector3 r = _localRotation * Vector3.Scale(_localScale, v);
			return _parent != null ? _parent.TransformVector(r) : r;
		}
		static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);

		// --- moving ---
		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo) => ApplyRotation(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo) => ApplyRotation(Quaternion.AngleAxis(angle, axis), relativeTo);
		void ApplyRotation(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// --- hierarchy ---
		public Transform parent { get => _parent; set => SetParent(value, true); }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _parent || _destroyed) return;
			for (Transform t = newParent; t != null; t = t._parent)
				if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			SceneData scene = root.gameObject._scene;
			if (_parent != null) _parent._children.Remove(this);
			else SceneManager.RemoveRoot(go);
			_parent = newParent;
			if (newParent != null) newParent._children.Add(this);
			else if (!go._prefab) SceneManager.AddRoot(go, scene ?? SceneManager.active);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
				localScale = Divide(scale, ps);
			}
			if (wasActive != go.activeInHierarchy) Lifecycle.HierarchyActivationChanged(go, !wasActive);
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) => _children[index];
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t._parent) if (t == parent) return true;
			return false;
		}
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t._children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public void DetachChildren() { foreach (Transform c in _children.ToArray()) c.SetParent(null, true); }

		List<Transform> Siblings => _parent != null ? _parent._children : root.gameObject._scene?.roots.Select(g => g.transform).ToList() ?? new List<Transform> { this };
		public int GetSiblingIndex() => Siblings.IndexOf(this);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetSiblingIndex(int index)
		{
			if (_parent != null) Reorder(_parent._children, this, index);
			else if (gameObject._scene != null) Reorder(gameObject._scene.roots, gameObject, index);
		}
		static void Reorder<T>(List<T> list, T item, int index)
		{
			list.Remove(item);
			list.Insert(Mathf.Clamp(index, 0, list.Count), item);
		}

		/// <summary>
		/// Enumerates a copy of the children, so reparenting children inside a foreach skips none
		/// of them, unlike Unity's enumerator, which walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		// This transform and all below it, depth first.
		internal static IEnumerable<Transform> Subtree(Transform t)
		{
			yield return t;
			foreach (Transform c in t._children.ToArray())
				foreach (Transform d in Subtree(c)) yield return d;
		}
	}
}
