/*
 * Fills the attached popup list with the known languages and selects the current one. Changing the
 * selection then sets Localization.language.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a UIPopupList will turn it into a language menu.
/// Selecting item within the menu will automatically change the language.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    void Awake ()
    {
        mList = GetComponent<UIPopupList>();
        Refresh();
    }

    void Start ()
    {
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	public void Refresh()
	{
		// Does nothing until both the list and the language set exist; call it again when the
		// languages change.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}
}
