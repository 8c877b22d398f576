/*
 * Item view bound to one SettingInfo that exposes its typed values for UI binding. Writing the
 * boolean or item value saves the setting at once. While the view is enabled, a global
 * setting-changed event matching its own setting refreshes it and raises changed.
 */
using Vellatix;

using System;

using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewSettingInfo : GUIItemView {
		public event Action changed;

		public SettingInfo info {
			get { return GetItem<SettingInfo>(); }
		}

		/// <summary>
		/// The setter stores the value and forces a save immediately; the same holds for itemValue.
		/// </summary>
		public bool boolValue {
			get { return info.boolean; }
			set {
				info.boolean = value;
				DBSettingsUtils.ForseSaveSettings(info);
			}
		}

		public string textValue {
			get { return info.text; }
		}

		public float singleValue {
			get { return info.single; }
		}

		public int int32Value {
			get { return info.int32; }
		}

		public DBItem itemValue {
			get { return info.item; }
			set {
				info.item = value;
				DBSettingsUtils.ForseSaveSettings(info);
			}
		}

		void OnEnable() {
			SettingInfo.settingChanged += OnSettingChanged;
		}

		void OnDisable() {
			SettingInfo.settingChanged -= OnSettingChanged;
		}

		void OnSettingChanged(SettingInfo info) {
			// Changes to other settings are ignored.
			if (this.info == info) {
				OnBehaviourUpdated();
				changed.SafeInvoke();
			}
		}

		/// <summary>
		/// Toggles the boolean, which also saves it through the setter.
		/// </summary>
		public void G_ChangeBool() {
			boolValue = !boolValue;
		}
	}
}
