/*
 * At Awake, creates one AppSetting component for each AppSettingInfo in the database, parented
 * under this object. Callers then look each component up by its info item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppSettings : MonoBehaviour
	{
		Dictionary< AppSettingInfo, AppSetting > _settings = new Dictionary< AppSettingInfo, AppSetting >();

		#region MonoBehaviour methods

		void Awake()
		{
			foreach (AppSettingInfo settingInfo in DB.GetItems< AppSettingInfo >())
			{
				// Dictionary.Add throws if the same info item appears twice.
				_settings.Add( settingInfo, settingInfo.InstantiatePrefab< AppSetting >( transform ) );
			}
		}


		#endregion

		public AppSetting GetSetting( AppSettingInfo info )
		{
			return _settings.GetValue( info );
		}
	}
}
