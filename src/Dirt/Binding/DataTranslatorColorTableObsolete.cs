/*
 * Picks a color from an ordered list of states, each gated by a bool property that may be
 * inverted. The first active state wins, and the default color applies when none is active. Each
 * data preparation recomputes the color and flags a change only when the color differs. The logic
 * matches the generic color table translator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	[AddComponentMenu("Data binding translators/Color table obsolete")]
	[Obsolete]
	public class DataTranslatorColorTableObsolete : DataTranslator
	{
		[Serializable]
		private class ColorState
		{
			public bool inverse;
			[PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
			public PropertyDelegate property;
			public Color color = Color.white;

			/// <summary>
			/// With inverse set, a false property makes the state active.
			/// </summary>
			public bool value { get { return PropertyDelegateUtils.Get<bool>(property) ^ inverse; } }
		}

		[SerializeField]
		private ColorState[] _states;
		[SerializeField]
		private Color _defaultColor = Color.white;

		private Color _color;

		public Color color { get { return _color; } }

		protected override bool Init()
		{
			return _states.All(s => s.property.Initialize<bool>());
		}

		protected override void PrepareData(ref bool changed)
		{
			var value = GetCurrentColor();
			if (_color != value) { _color = value; changed = true; }
		}

		private Color GetCurrentColor()
		{
			for (int i = 0; i < _states.Length; i++)
			{
				var state = _states[i];
				if (state.value) return state.color;
			}

			return _defaultColor;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return _states.Select(s => s.property.GetTarget());
		}
	}
}
