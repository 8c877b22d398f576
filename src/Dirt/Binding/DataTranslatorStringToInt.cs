/*
 * Presents an int property as editable text. Reading gives the cached int as a string. Writing
 * parses the text, caches the number and writes it to the property, so the next preparation sees
 * no change. Initialization fails unless the property can be both read and written.
 */
using System.Collections.Generic;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorStringToInt : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
		private PropertyDelegate _sourceProperty;

		private int _currentValue;

		/// <summary>
		/// Text that does not parse, such as "12a", is ignored and leaves both the value and the
		/// property unchanged.
		/// </summary>
		public string text { get { return _currentValue.ToString(); } set { int val; if (int.TryParse(value, out val)) { _currentValue = val; PropertyDelegateUtils.Set<int>(_sourceProperty, val); } } }

		protected override bool Init()
		{
			return _sourceProperty.Initialize<int>() && _sourceProperty.canRead && _sourceProperty.canWrite;
		}

		protected override void PrepareData(ref bool changed)
		{
			int val = PropertyDelegateUtils.Get<int>(_sourceProperty);

			if (val != _currentValue)
			{
				_currentValue = val; changed = true;
			}
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
