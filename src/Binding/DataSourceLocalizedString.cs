/*
 * Exposes a localized string looked up by a serialized key, and while enabled signals a data
 * change whenever the localization text changes.
 */
using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding sources/Localized string")]
	public class DataSourceLocalizedString : DataSource
	{
		[SerializeField]
		private string _key;

		public string text { get { return DBText.Localize(_key); } }

		private void OnEnable() { DBText.textChanged += OnDataChanged; }
		private void OnDisable() { DBText.textChanged -= OnDataChanged; }
	}
}
