/*
 * Caches the sibling AppActionRoot and starts it through SimpleStart; subclasses decide when
 * Invoke is called.
 */
using UnityEngine;

namespace Vellatix.Dirt {

[RequireComponent(typeof(AppActionRoot))]
public class AppActionEmitter : MonoBehaviour {

	AppActionRoot _action;

	void Awake()
	{
		_action = GetComponent<AppActionRoot>();
		Init();
	}

	/// <summary>
	/// Called from Awake after the root is cached.
	/// </summary>
	protected virtual void Init()
	{}

	public void Invoke()
	{
		_action.SimpleStart();
	}

}

}
