/*
 * When clicked, shows the target frame through the shared GUIFrames instance. It passes along
 * values read from the configured property delegates. It does nothing while another frame is in
 * transition or the target is already shown.
 */
using System.Linq;
using UnityEngine;
using Vellatix;

namespace Vellatix.NGUI {
	public class GUIButtonFrame : MonoBehaviour
	{
		[NotNullField]
		public GUIFrameInfo target;
		public bool immediate;

		public PropertyDelegate[] propeties;

		private void Awake()
		{
			propeties = propeties ?? new PropertyDelegate[0];
			propeties.ForEach(p => p.Initialize<object>());
		}

		private void OnClick()
		{
			Show();
		}

		public void Show()
		{
			var ui = GUIFrames.instance;
			if (ui.InProcess())
			{
				Debug.Log("Some frame already showing");
				return;
			}

			if (ui.IsShowed(target))
			{
				Debug.Log(target + " already showed");
				return;
			}

			// The delegates are read on each show, so the frame gets current values.
			var args = propeties.Select(PropertyDelegateUtils.Get<object>).ToArray();

			var options = (ShowOptions) (immediate ? ShowOptions.Immediate : ShowOptions.None);
			ui.Show(target, options, args);
		}
	}
}
