/*
 * Mutes music when the setting's boolean is false and unmutes it when true.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MusicSetting : AppSetting
	{
		#region Infrastructure
		
		protected override void OnUpdateSetting()
		{
			Music.mute = !info.boolean;
		}

		#endregion
	}
}
