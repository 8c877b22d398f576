// Stand-in for the Unity engine (UnityEngine.ScriptableObject): data asset class; CreateInstance sends Awake and
// OnEnable; live instances are tracked for FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal static readonly List<ScriptableObject> _live = new List<ScriptableObject>();

		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(string className) => CreateInstance(TypeFinder.Find(className));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			AssetReader.FillDefaults(so, 0);
			so.Enable();
			return so;
		}

		// Registers the instance and sends Awake and OnEnable.
		internal void Enable()
		{
			_live.Add(this);
			Messages.Lifecycle(this, "Awake");
			Messages.Lifecycle(this, "OnEnable");
		}

		internal override void DestroyNow()
		{
			if (_destroyed) return;
			Messages.Lifecycle(this, "OnDisable");
			Messages.Lifecycle(this, "OnDestroy");
			_live.Remove(this);
			_destroyed = true;
		}
	}
}
