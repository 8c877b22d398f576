/*
 * Stores the first parameter passed to the view as item, and raises agsChanged if the view is
 * already shown.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewItemArg : GUIView
	{
		public event Action agsChanged;


		private object _item;
		public object item { get { return _item; } }
		
		public override void OnParams(object[] args)
		{
			_item = args[0];
			if(showed)
				agsChanged.SafeInvoke();
		}
	}
}
