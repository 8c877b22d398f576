/*
 * Interpolates between two float properties by a progress that is set from outside. Reading the
 * endpoints always flags a change. Setting progress raises a change notification only when the
 * interpolated current value actually moves.
 */
using System.Collections.Generic;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorSmoothLerpFloat : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
		private PropertyDelegate _fromProperty;
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
		private PropertyDelegate _toProperty;

		private float _progress;

		private float _from, _to;

		public float progress
		{
			get { return _progress; }
			set
			{
				float c = current;
				_progress = value;
				// The value is compared before and after, so raising progress past 1 while current
				// already sits at the end value sends nothing.
				if (c != current) OnDataChanged();
			}
		}

		/// <summary>
		/// Mathf.Lerp clamps progress to 0..1: from 0 to 10, progress 0.3 gives 3 and progress 1.5
		/// gives 10.
		/// </summary>
		public float current { get { return Mathf.Lerp(_from, _to, _progress); } }

		protected override bool Init()
		{
			return _fromProperty.Initialize<float>() && _toProperty.Initialize<float>();
		}

		protected override void PrepareData(ref bool changed)
		{
			_from = _fromProperty.GetValue<float>();
			_to = _toProperty.GetValue<float>();

			changed = true;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _fromProperty.GetTarget();
			yield return _toProperty.GetTarget();
		}
	}
}
