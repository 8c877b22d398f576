/*
 * An app action that, when started, looks up the hangar cases menu instance and returns early when
 * there is none.
 */
using UnityEngine;


namespace Vellatix.Dirt.Actions
{
	public class AppActionHangarCasesPlayAnimation : AppAction 
	{
		#region Parameters

		public string trigger;

		#endregion

		#region Methods

		protected override void OnStartAction ()
		{
			var hangarCases = HangarMenuCases.instance;

			if( hangarCases == null )
				return;

			Debug.LogWarning("Update method");
		}

		#endregion
	}
}
