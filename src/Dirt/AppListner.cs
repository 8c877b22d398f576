/*
 * Component that forwards the app's pause, resume and quit notifications to configured message
 * delegates.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class AppListner : MonoBehaviour {

	/// <summary>
	/// App sorts its listeners by this value and notifies them in that order.
	/// </summary>
	public int priority;

	[MessageDelegateSettings]
	public MessageDelegate[] appPaused;
	[MessageDelegateSettings]
	public MessageDelegate[] appUnpaused;
	[MessageDelegateSettings]
	public MessageDelegate[] appQuited;

	public void InvokeAppPaused()
	{
		appPaused.Invoke();
	}

	public void InvokeAppUnpaused()
	{
		appUnpaused.Invoke();
	}

	public void InvokeAppQuited()
	{
		appQuited.Invoke();
	}

	/// <summary>
	/// It is registered only while enabled, so a disabled listener receives no notifications.
	/// </summary>
	void OnEnable()
	{
		App.AddListner(this);
	}

	void OnDisable()
	{
		App.RemoveListner(this);
	}

}

}
