/*
 * Base for a startable action that lives under an AppActionRoot, which supplies its info and the
 * path used in log messages. Initialization is lazy and runs once, from Awake or from the first
 * CheckStart, whichever comes first. CheckStart applies the start rules and ForseStart runs the
 * action without checking them, so StartAction combines the two.
 */
using System;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public abstract class AppAction : MonoBehaviour, IDebuggable {

	#region Main

	public event Action actionPreStart;
	public event Action actionStart;

	public DebugSettings debugSettings;

	/// <summary>
	/// Set before the root lookup, so a missing root is logged once and Init is never called.
	/// </summary>
	bool _initialized;

	public AppActionRoot root {
		get; private set;
	}

	public AppActionInfo info {
		get {
			return root.info;
		}
	}

	public string path {
		get; private set;
	}

	/// <summary>
	/// Subclasses override these three properties to describe their run state; together they decide
	/// what CheckStart accepts.
	/// </summary>
	public virtual bool executing {
		get {
			return false;
		}
	}

	public virtual bool canRestart {
		get {
			return false;
		}
	}

	public virtual bool canStart {
		get {
			return true;
		}
	}

	void Awake()
	{
		CheckInitialization();
	}

	DebugSettings IDebuggable.debugSettings {
		get {
			return debugSettings;
		}
	}

	void CheckInitialization()
	{
		if (_initialized)
			return;
		_initialized = true;
		root = GetComponentInParent<AppActionRoot>();
		if (root == null) {
			this.LogError("No root");
			return;
		}
		path = TransformUtils.GetPath(transform, root.transform);
		Init();
	}

	protected virtual void Init()
	{}

	public void StartAction()
	{
		if (CheckStart(true))
			ForseStart();
	}

	/// <summary>
	/// The checks run in this order: an inactive object is refused, then a running action that
	/// cannot restart. actionPreStart fires before canStart is read, so handlers can change the
	/// outcome. A canStart refusal is logged even when log is false.
	/// </summary>
	public bool CheckStart(bool log)
	{
		CheckInitialization();
		if (!gameObject.activeSelf) {
			if (log)
				this.LogFormat("Action {0}/{1} disabled", info.name, path);
			return false;
		}
		if (!canRestart && executing) {
			if (log)
				this.LogWarningFormat("Action {0}/{1} is already executed", info.name, path);
			return false;
		}
		actionPreStart.SafeInvoke();
		if (!canStart) {
			this.LogFormat("Cant start action {0}/{1}", info.name, path);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Skips every start rule. actionStart fires before OnStartAction.
	/// </summary>
	public void ForseStart()
	{
		this.LogFormat("Start action {0}/{1}", info.name, path);
		actionStart.SafeInvoke();
		OnStartAction();
	}

	protected abstract void OnStartAction();

	#endregion

}

}
