/*
 * Shows or hides the group's views together by forwarding Show or Hide through SendMessageToViews.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix {
public class GUICustomForm : GUIGroupViews
{
	public void Show()
	{
		SendMessageToViews(v => v.Show());
	}

	public void Hide()
	{
		SendMessageToViews(v => v.Hide());
	}
}
}
