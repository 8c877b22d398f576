/*
 * Defines the generic lookup-table translator and its int form. Each state pairs a bool property
 * with a value. On each data preparation the states are scanned in order, and the first one whose
 * flag, optionally inverted, is true supplies the value. When none is active the default supplies
 * it. A change is reported only when the chosen value differs by Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableInt32State : TableValueState<int>
	{

	}

	[AddComponentMenu("Data binding translators/Int32 table")]
	public class DataTranslatorInt32Table : DataTranslatorTable<int, TableInt32State>
	{

	}

	[Serializable]
	public abstract class TableValueState<TValue>
	{
		public bool inverse;
		[PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
		public PropertyDelegate property;
		public TValue value;

		/// <summary>
		/// XOR with inverse flips the flag, so a false property with inverse set counts as active.
		/// </summary>
		public bool active { get { return PropertyDelegateUtils.Get<bool>(property) ^ inverse; } }
	}

	public abstract class DataTranslatorTable<TValue, TState> : DataTranslator
		where TState : TableValueState<TValue>
	{
		[SerializeField]
		private TValue _defaultValue;

		[SerializeField]
		private TState[] _states;

		private TValue _value;

		public TValue value { get { return _value; } }

		protected override bool Init()
		{
			return _states.All(s => s.property.Initialize<bool>());
		}

		protected override void PrepareData(ref bool changed)
		{
			var v = GetCurrentValue();
			if (!Equals(_value, v)) { changed = true; _value = v; }
		}

		private TValue GetCurrentValue()
		{
			foreach (var s in _states)
				if (s.active) return s.value;

			return _defaultValue;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return _states.Select(s => s.property.GetTarget());
		}
	}
}
