using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// The scroll position of a list as a normalized value (0..1 on each axis), read and written
	/// by a subclass for its kind of scrolling.
	/// </summary>
	public abstract class GUIListPosition : MonoBehaviour
	{
		public Vector2 position
		{
			get { return CheckInitialization() ? OnGetPosition() : Vector2.zero; }
			set
			{
				if (CheckInitialization())
				{
					OnSetPosition(value);
				}
			}
		}

		protected abstract bool CheckInitialization();

		protected abstract Vector2 OnGetPosition();

		protected abstract void OnSetPosition(Vector2 position);
	}
}
