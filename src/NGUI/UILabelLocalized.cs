/*
 * Sets the sibling UILabel to the localised text for key, and sets it again whenever DBText raises
 * textChanged while enabled.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.NGUI {
/// The same as UILocalize
public class UILabelLocalized : MonoBehaviour
{
	public string key;
	private UILabel _label;

	private void Refresh()
	{
		if (_label == null)
		{
			_label = GetComponent<UILabel>();
		}

		if (_label == null)
		{
			Debug.LogWarning("No label", this);
			return;
		}

		if (string.IsNullOrEmpty(key))
		{
			Debug.LogWarning("Empty text key", this);
			return;
		}
		
		_label.text = DBText.Localize(key);
	}

	private void OnEnable()
	{
		// Subscribing before the first Refresh keeps later text changes from being missed.
		DBText.textChanged += Refresh;
		Refresh();
	}

	private void OnDisable()
	{	
		DBText.textChanged -= Refresh;
	}
}
}
