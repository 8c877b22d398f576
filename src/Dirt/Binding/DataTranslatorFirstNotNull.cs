/*
 * Outputs the first non-null value from an ordered list of properties, or null when every value is
 * null or the list is empty.
 */
using System.Collections.Generic;
using System.Linq;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorFirstNotNull : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
		private PropertyDelegate[] _properties;

		private object _value;

		public object value { get { return _value; } }

		protected override bool Init()
		{
			return _properties.All(p => p.Initialize<object>());
		}

		protected override void PrepareData(ref bool changed)
		{
			object value = null;
			foreach (var p in _properties)
			{
				var res = PropertyDelegateUtils.Get<object>(p);
				if (res != null) { value = res; break; }
			}

			// The comparison is by reference, not Equals, so two distinct objects with equal
			// contents count as a change.
			if (value != _value) { _value = value; changed = true; }
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return _properties.Select(p => p.GetTarget());
		}
	}
}
