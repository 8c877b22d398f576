/*
 * Compares two IComparable property values and exposes whether the first is less than, greater
 * than or equal to the second. The raw CompareTo result is stored, so a change is flagged whenever
 * that result differs, even when only its magnitude changes.
 */
using System;
using System.Collections.Generic;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorCompareValues : DataTranslator
	{
		[PropertyDelegateSettings(typeof(IDataSource), typeof(IComparable))]
		public PropertyDelegate property;
		[PropertyDelegateSettings(typeof(IDataSource), typeof(IComparable))]
		public PropertyDelegate compareProperty;

		private int _compareValue;

		public bool less { get { return _compareValue < 0; } }

		public bool greater { get { return _compareValue > 0; } }

		public bool equal { get { return _compareValue == 0; } }

		protected override bool Init()
		{
			return property.Initialize<IComparable>() && compareProperty.Initialize<IComparable>();
		}

		protected override void PrepareData(ref bool changed)
		{
			var p1 = property.GetValue<IComparable>();
			var p2 = compareProperty.GetValue<IComparable>();

			// A null first value throws here. Comparing 3 to 5 gives a negative result, so less
			// becomes true.
			int compareResult = p1.CompareTo(p2);
			if (_compareValue != compareResult)
			{
				_compareValue = compareResult; changed = true;
			}
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return property.GetTarget();
			yield return compareProperty.GetTarget();
		}
	}
}
