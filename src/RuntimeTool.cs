/*
 * Base for in-game tool panels: subclasses draw in Show and extend persistence through OnLoadState
 * and OnSaveState. The base class itself stores the show flag under the "show" key.
 */
using Vellatix.Json;

using UnityEngine;
using Hash = Vellatix.Json.Hash;
using Vellatix;



public abstract class RuntimeTool : MonoBehaviour
{
	public string header;
	public bool show;

	public abstract void Show();

	public string GetHeader()
	{
		// Without an explicit header, the name comes from the matching RuntimeToolInfo database
		// item.
		return string.IsNullOrEmpty(header) == false ? header : DBUtils.GetDBItem<RuntimeToolInfo>(this).name;
	}

	public void LoadState(Hash data)
	{
		data.TryGet("show", out show, show);
		OnLoadState(data);
	}

	protected virtual void OnLoadState(Hash data) { }

	public void SaveState(Hash data)
	{
		data.Set("show", show);
		OnSaveState(data);
	}

	protected virtual void OnSaveState(Hash data) { }

	protected void Label(string label)
	{
		GUILayout.Label(label);
	}

	protected bool Button(string label)
	{
		return GUILayout.Button(label);
	}

	protected bool Button(string label, params GUILayoutOption[] options)
	{
		return GUILayout.Button(label, options);
	}
}
