// Stand-in for the NGUI library (EventDelegate, UIInput, UIPopupList): callback lists (code callbacks or an
// inspector's target and method), a text input that keeps its value, selection and submits, and a popup list that
// keeps its items and value and reports changes.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback kept in a list that controls run on their events: a code callback, or the target and
/// method name that NGUI's inspector sets (serialized, so an asset can wire it).</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback _callback;

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public bool Execute()
	{
		if (_callback != null)
		{
			_callback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		mTarget.GetType().GetMethod(mMethodName, Type.EmptyTypes).Invoke(mTarget, null);
		return true;
	}

	/// <summary>Adds the callback to the list unless it is there already; returns its delegate.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
		{
			if (d != null && d._callback == callback) return d;
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>Runs every callback of the list, in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null) d.Execute();
		}
	}
}

/// <summary>A text field: keeps its value, shows it (or the default text) on its label, runs onSubmit on Submit.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	static UIInput _selection;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string _value = "";
	[SerializeField] string _defaultText = "";

	public string value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			_value = value;
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return _defaultText; }
		set
		{
			_defaultText = value;
			UpdateLabel();
		}
	}

	/// <summary>Whether this field has the focus; one field at a time has it.</summary>
	public bool isSelected
	{
		get { return _selection == this; }
		set
		{
			if (value == isSelected) return;
			UIInput old = _selection;
			_selection = value ? this : null;
			if (old != null) old.UpdateLabel();
			UpdateLabel();
		}
	}

	/// <summary>Runs onSubmit with this field as current, when it is active.</summary>
	public void Submit()
	{
		if (!gameObject.activeInHierarchy || current != null) return;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = null; }
	}

	void UpdateLabel()
	{
		if (label == null) return;
		label.text = string.IsNullOrEmpty(_value) && !isSelected ? _defaultText : _value;
	}
}

/// <summary>A drop-down choice: keeps its items and chosen value, and runs onChange with itself as current.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string _value;

	public string value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			_value = value;
			UIPopupList old = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = old; }
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}
