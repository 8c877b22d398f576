/*
 * Interpolates between two int properties by a progress that is set from outside and exposes the
 * result truncated to an int. Reading the endpoints always flags a change. Setting progress
 * notifies only when the integer result changes.
 */
using System.Collections.Generic;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorSmoothLerpInt : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
		private PropertyDelegate _fromProperty;
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
		private PropertyDelegate _toProperty;

		private float _progress;

		private int _from, _to;

		public float progress
		{
			get { return _progress; }
			set
			{
				int c = current;
				_progress = value;
				// For example, from 0 to 10, moving progress from 0.21 to 0.25 keeps current at 2,
				// so nothing is sent.
				if (c != current) OnDataChanged();
			}
		}

		/// <summary>
		/// The cast truncates toward zero: from 0 to 10 at progress 0.25 gives 2, and from 10 to 0
		/// at 0.25 gives 7.
		/// </summary>
		public int current { get { return (int)Mathf.Lerp(_from, _to, _progress); } }

		protected override bool Init()
		{
			return _fromProperty.Initialize<int>() && _toProperty.Initialize<int>();
		}

		protected override void PrepareData(ref bool changed)
		{
			_from = _fromProperty.GetValue<int>();
			_to = _toProperty.GetValue<int>();

			changed = true;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _fromProperty.GetTarget();
			yield return _toProperty.GetTarget();
		}
	}
}
