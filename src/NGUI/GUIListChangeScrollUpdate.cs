/*
 * Refreshes a scroll view's scrollbars whenever the linked list reports a change, listening only
 * while enabled.
 */
using UnityEngine;

namespace Vellatix.NGUI {
public class GUIListChangeScrollUpdate : MonoBehaviour
{
	public UIScrollView scrollView;
	public GUIList list;

	private void OnEnable()
	{
		list.listChanged += OnListChanged;
	}

	private void OnDisable()
	{
		list.listChanged -= OnListChanged;
	}

	private void OnListChanged()
	{
		scrollView.UpdateScrollbars();
	}
}
}
