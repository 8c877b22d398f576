/*
 * Exposes a list read from a static property that is initialized in Awake; items reads the
 * property afresh on every access.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIViewStaticList : GUIView
	{
		[PropertyDelegateSettings(typeof(object), typeof(IList))]
		public StaticPropertyDelegate listProperty;

		public IList items
		{
			get { return listProperty.Get<IList>(); }
		}

		private void Awake()
		{
			listProperty.Initialize<IList>();
		}
    }
}
