/*
 * Mutes sound effects when the setting's boolean is false and unmutes them when true.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SfxSetting : AppSetting
	{
		#region Infrastructure
		
		protected override void OnUpdateSetting()
		{
			Sfx.mute = !info.boolean;
		}

		#endregion
	}
}
