/*
 * Reports whether all properties in a list currently hold equal values, comparing each one to the
 * first with object.Equals.
 */
using System.Collections.Generic;
using System.Linq;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorIsSameObjects : DataTranslator
	{
		public PropertyDelegate[] properties;

		private bool _same;

		public bool same { get { return _same; } }

		protected override bool Init()
		{
			return properties.All(p => p.Initialize<object>());
		}

		protected override void PrepareData(ref bool changed)
		{
			bool same = IsSame();
			if (_same != same) { _same = same; changed = true; }
		}

		private bool IsSame()
		{
			// An empty list counts as the same, and so does a single property, because the loop
			// below then never runs.
			if (properties.Length == 0) return true;

			object value1 = PropertyDelegateUtils.Get<object>(properties[0]);
			for (int i = 1; i < properties.Length; i++)
			{
				var p = properties[i];
				var value2 = PropertyDelegateUtils.Get<object>(p);

				// Equals handles nulls: two nulls match, while a null and a non-null do not.
				if (!Equals(value2, value1)) return false;
			}

			return true;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return properties.Select(p => p.GetTarget());
		}
	}
}
