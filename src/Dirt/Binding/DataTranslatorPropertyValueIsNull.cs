/*
 * Exposes whether a property's current value is null and flags a change only when that null state
 * flips.
 */
using System.Collections.Generic;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorPropertyValueIsNull : DataTranslator
	{
		[PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
		public PropertyDelegate property;

		/// <summary>
		/// This starts as false, so a null first reading reports a change while a non-null first
		/// reading does not.
		/// </summary>
		private bool _isNull;

		public bool isNull { get { return _isNull; } }

		protected override bool Init()
		{
			return property.Initialize<object>();
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return property.GetTarget();
		}

		protected override void PrepareData(ref bool changed)
		{
			bool isNull = property.GetValue<object>() == null;
			if (isNull != _isNull)
			{
				_isNull = isNull; changed = true;
			}
		}
	}
}
