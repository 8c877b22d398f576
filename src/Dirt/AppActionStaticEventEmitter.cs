/*
 * Starts its action whenever a configured static event fires, and can require the event argument
 * to appear in filterItems.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {

public class AppActionStaticEventEmitter : AppActionEmitter {

	public StaticEventDelegate eventDelagate;
	public DBItem[] filterItems;

	protected override void Init()
	{
		eventDelagate.Initialize();
	}

	/// <summary>
	/// Subscribes with the variant that matches whether the event takes an argument, and only if
	/// the delegate initialized in Init.
	/// </summary>
	void OnEnable()
	{
		if (!eventDelagate.isInitialized)
			return;
		if (eventDelagate.hasArg)
			eventDelagate.AddReceiver<object>(InvokeSelf);
		else
			eventDelagate.AddReceiver(InvokeSelf);
	}

	void OnDisable()
	{
		if (!eventDelagate.isInitialized)
			return;
		if (eventDelagate.hasArg)
			eventDelagate.RemoveReceiver<object>(InvokeSelf);
		else
			eventDelagate.RemoveReceiver(InvokeSelf);
	}

	/// <summary>
	/// An empty filter accepts any argument. Otherwise only listed items start the action.
	/// </summary>
	void InvokeSelf(object item)
	{
		if (filterItems.Length == 0 || filterItems.Contains(item))
			Invoke();
	}

	void InvokeSelf()
	{
		Invoke();
	}

}

}
