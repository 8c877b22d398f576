/*
 * Stores the arguments passed to the view and exposes the first five. agsChanged is raised when
 * new arguments arrive while the view is shown.
 */
using System;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewArguments : GUIView
	{
		public event Action agsChanged;

		/// <summary>
		/// Indexes the stored array directly, so OnParams must have supplied enough elements.
		/// </summary>
		private object GetArg(int index) { return _args[index]; }

		public object arg1 { get { return GetArg(0); } }
		public object arg2 { get { return GetArg(1); } }
		public object arg3 { get { return GetArg(2); } }
		public object arg4 { get { return GetArg(3); } }
		public object arg5 { get { return GetArg(4); } }

		private object[] _args;


		public override void OnParams(object[] args)
		{
			_args = args;
			if(showed)
				agsChanged.SafeInvoke();
		}
	}
}
