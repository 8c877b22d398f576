/*
 * Holds one instantiated root per action entry so actions can be looked up and started by their
 * info.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt {

public class AppActions : MonoBehaviour {

	readonly Dictionary<AppActionInfo, AppActionRoot> _actions = new Dictionary<AppActionInfo, AppActionRoot>();

	void Awake()
	{
		// Prefabs are instantiated in priority order under this object, and each is keyed by its
		// database entry.
		var items = DB.GetItems<AppActionInfo>().ToArraySorted((a)=>a.priority);
		foreach (var item in items)
			_actions.Add(item, DBUtils.InstantiatePrefab<AppActionRoot>(item, transform));
	}

	public AppActionRoot GetAction(AppActionInfo item)
	{
		// Returns null for an entry that has no instance.
		return _actions.GetValue(item, (AppActionRoot)null);
	}

	public void StartAction(AppActionInfo item, bool silent, object[] args)
	{
		var action = GetAction(item);
		action.StartAction(silent, args);
	}

}

}
