/*
 * Reads three int properties, a range start, a range end and a value, and exposes where the value
 * sits in that range as a float clamped to 0..1. A change is flagged whenever that fraction
 * changes.
 */
using System.Collections.Generic;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorInverseLerpInt : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof (IDataSource), typeof (int))]
		private PropertyDelegate _fromProperty;
		[SerializeField]
		[PropertyDelegateSettings(typeof (IDataSource), typeof (int))]
		private PropertyDelegate _toProperty;
		[SerializeField]
		[PropertyDelegateSettings(typeof (IDataSource), typeof (int))]
		private PropertyDelegate _valueProperty;

		private float _currentValue;

		public float inverseLerpValue { get { return _currentValue; } }

		protected override bool Init()
		{
			return _fromProperty.Initialize<int>() && _toProperty.Initialize<int>() && _valueProperty.Initialize<int>();
		}

		protected override void PrepareData(ref bool changed)
		{
			// For example, from 10 and to 20 with a value of 15 gives 0.5, a value of 25 clamps to
			// 1, and equal from and to give 0. A reversed range also works: from 20 and to 10 with
			// a value of 12 gives 0.8.
			float value = Mathf.InverseLerp(PropertyDelegateUtils.Get<int>(_fromProperty), PropertyDelegateUtils.Get<int>(_toProperty), PropertyDelegateUtils.Get<int>(_valueProperty));

			if (value != _currentValue) { _currentValue = value; changed = true; }
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _fromProperty.GetTarget();
			yield return _toProperty.GetTarget();
			yield return _valueProperty.GetTarget();
		}
	}
}
