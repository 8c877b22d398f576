/*
 * Turns a float progress into a whole percentage for display and flags a change only when that
 * integer percent changes.
 */
using System.Collections.Generic;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	[AddComponentMenu("Data binding translators/DirtX format progress percent")]
	public class DataTranslatorFormatProgressPercent : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
		private PropertyDelegate _progressProperty;

		private int _value;

		public int value { get { return _value; } }

		protected override bool Init()
		{
			return _progressProperty.Initialize<float>();
		}

		protected override void PrepareData(ref bool changed)
		{
			// This floors rather than rounds: 0.999 gives 99 and anything below 0.01 gives 0.
			// Nothing clamps the input, so progress above 1 yields more than 100.
			int value = Mathf.FloorToInt(100 * PropertyDelegateUtils.Get<float>(_progressProperty));

			if (value != _value) { _value = value; changed = true; }
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _progressProperty.GetTarget();
		}
	}
}
