/*
 * Combines several float progress sources into one weighted overall progress. Each source value is
 * clamped to 0..1, scaled by its size and by ProgressAccuracy, and floored to an integer, and the
 * integers are summed. The total size, scaled the same way, is the maximum. A change is flagged
 * only when the integer sum moves.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Binding
{
	public class DataTranslatorProgressSum : DataTranslator
	{
		public const int MaxPercent = 100;
		public const int ProgressAccuracy = 10000; // в процентах с 2 знаками после запятой.

		[Serializable]
		public class ProgressSource
		{
			[PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
			public PropertyDelegate property;
			public float size;
		}
		
		public ProgressSource[] progressProperties;

		private int _progressValue;
		private int _maxProgress;

		/// <summary>
		/// With no sources, or a total size of 0, the maximum is 0 and InverseLerp returns 0.
		/// </summary>
		public float progress { get { return Mathf.InverseLerp(0, _maxProgress, _progressValue); } }
		public int percent { get { return Mathf.RoundToInt(progress * MaxPercent); } }

		protected override bool Init()
		{
			_maxProgress = Mathf.FloorToInt(progressProperties.Sum(p => p.size) * ProgressAccuracy);

			return progressProperties.All(p => p.property.Initialize<float>());
		}

		private float GetPropertyProgress(PropertyDelegate property)
		{
			return PropertyDelegateUtils.Get<float>(property);
		}

		protected override void PrepareData(ref bool changed)
		{
			int progress = 0;
			foreach (var ps in progressProperties)
			{
				float p = Mathf.Clamp01(GetPropertyProgress(ps.property));
				// Example: a value of 0.5 with size 2 adds floor(10000*0.5*2)=10000. If a second
				// source of size 1 sits at 1.0, the total is 20000 over a maximum of 30000, which
				// gives a progress of 0.667 and a percent of 67.
				progress += Mathf.FloorToInt(ProgressAccuracy * p * ps.size);
			}

			if (progress != _progressValue)
			{
				_progressValue = progress; changed = true;
			}
		}

		protected override IEnumerable<object> GetDataSources()
		{
			return progressProperties.Select(p => p.property.GetTarget());
		}
	}
}
