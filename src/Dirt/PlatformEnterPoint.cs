/*
 * Base for platform startup steps. Init runs OnInit at most once, and AppEnterPoint polls done
 * before it moves to the next step.
 */
using UnityEngine;

namespace Vellatix.Dirt {

public abstract class PlatformEnterPoint : MonoBehaviour {

	#region Main

	public bool started {
		get; private set;
	}

	public abstract bool done {
		get;
	}

	/// <summary>
	/// The default is all or nothing: 0 until done, then 1.
	/// </summary>
	public virtual float progress {
		get {
			return done ? 1 : 0;
		}
	}

	public void Init()
	{
		if (started)
			return;
		started = true;
		OnInit();
	}

	protected abstract void OnInit();

	#endregion


}

}
