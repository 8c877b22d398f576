/*
 * Reports whether any popup is showing, or only the listed ones when popups is non-empty. The view
 * refreshes after a matching popup is shown or hidden.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewCheckPopup : GUIView
	{
        public bool anyPopupShowed
        {
            get
            {
                // An empty popups array means any current popup counts.
                return popups.Any() ?
                    GUIPopups.instance.GetCurrentPopups().Any(p => popups.Contains(p.info)) :
                    GUIPopups.instance.GetCurrentPopups().Any();
            }
        }


        public GUIPopupInfo[] popups;

		void OnEnable()
		{
			GUIModule<GUIPopupInfo>.afterShow += OnAfterShow;
			GUIModule<GUIPopupInfo>.afterHide += OnAfterHide;
		}
		void OnDisable()
		{
			GUIModule<GUIPopupInfo>.afterShow -= OnAfterShow;
			GUIModule<GUIPopupInfo>.afterHide -= OnAfterHide;
		}

		void OnAfterShow(GUIPopupInfo info)
		{
			// Uses the same filter as anyPopupShowed, so unrelated popups cause no refresh.
			if(!popups.Any() || popups.Contains(info))
			{
				OnBehaviourUpdated();
			}
		}
		void OnAfterHide(GUIPopupInfo info)
		{
			if(!popups.Any() || popups.Contains(info))
			{
				OnBehaviourUpdated();
			}
		}
	}
}
