/*
 * Connects an action prefab to its database entry and to the AppAction on the same object, and
 * passes start requests through to it.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
[RequireComponent(typeof(AppAction))]
public class AppActionRoot : MonoBehaviour {

	AppAction _action;
	object[] _args;

	public AppActionInfo info {
		get; private set;
	}

	public object[] args {
		get {
			// Returns an empty array when no arguments were stored.
			return _args ?? ArrayUtils.EmptyArray<object>();
		}
	}

	public bool executing {
		get {
			return _action.executing;
		}
	}

	public bool canStart {
		get {
			return _action.canStart;
		}
	}

	void Awake()
	{
		info = DBUtils.GetDBItem<AppActionInfo>(this);
		_action = GetComponent<AppAction>();
	}

	void Start()
	{
		// An entry with enabled false makes the object inactive, and CheckStart then refuses it.
		gameObject.ChangeActive(info.enabled);
	}

	public void SimpleStart()
	{
		StartAction(true, null);
	}

	/// <summary>
	/// The arguments are stored only when the check passes, and before ForseStart, so the action
	/// can read them while it starts. A silent call turns off logging in the check.
	/// </summary>
	public void StartAction(bool silent, object[] args)
	{
		if (_action.CheckStart(!silent)) {
			_args = args;
			_action.ForseStart();
		}
	}

}

}
