/*
 * Ties a sibling GUIView to this component's enabled state, showing it at the end of the frame on
 * enable and hiding it on disable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix
{
	public class GUIUpdateView : MonoBehaviour 
	{
		GUIView _view;
		
		void Awake()
		{
			_view = GetComponent<GUIView>();
		}
		
		void OnEnable()
		{
			MonoBehaviourUtils.WaitForEndOfFrame(this, () => {
				if (_view != null && !_view.showed)
				{
					_view.Show();
				}
			});
		}

		void OnDisable()
		{
			if (_view != null && !_view.hided)
			{
				_view.Hide();
			}
		}
	}
}
