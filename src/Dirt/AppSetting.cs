/*
 * Base component tying one AppSettingInfo database item to code that applies it. Awake loads the
 * item and calls Init, and Start applies it once. While enabled, every settingChanged event for
 * that same item applies it again through OnUpdateSetting.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppSetting : MonoBehaviour
	{
		AppSettingInfo _info;
		bool _updating;

		#region Properties

		public AppSettingInfo info
		{
			get
			{
				return _info;
			}
		}

		#endregion

		#region MonoBehaviour methods

		void Awake()
		{
			_info = this.GetDBItem< AppSettingInfo >();

			Init();
		}

		protected virtual void Init()
		{
			
		}

		void Start()
		{
			UpdateSetting();
		}

		protected virtual void OnEnable()
		{
			SettingInfo.settingChanged += OnSettingChanged;
		}

		protected virtual void OnDisable()
		{
			SettingInfo.settingChanged -= OnSettingChanged;
		}

		#endregion

		void OnSettingChanged( SettingInfo info )
		{
			if( info == _info )
			{
				UpdateSetting();
			}
		}

		public void UpdateSetting()
		{
			// Re-entry guard: if OnUpdateSetting changes the setting and settingChanged comes back
			// synchronously, the nested call is dropped instead of recursing.
			if( !_updating )
			{
				_updating = true;
				OnUpdateSetting();
				_updating = false;
			}
		}

		protected virtual void OnUpdateSetting()
		{
		}
	}
}
