/*
 * Snapshots every ScoreCounterInfo count before a server command and, after it, shows effectInfo
 * for each counter that rose and has a GUI resource point. The pre-step must run first, because
 * _counts holds its snapshot.
 */
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckReward : ServerMiddleware
	{
		private Dictionary<ScoreCounterInfo, int> _counts = new Dictionary<ScoreCounterInfo, int>();

		public GUIIndependentEffectInfo effectInfo;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			_counts.Clear();
			foreach (ScoreCounterInfo item in DB.GetItems<ScoreCounterInfo>())
			{
				_counts.AddOrSet(item, GameCountersUtils.GetCount(item));
			}
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			foreach (ScoreCounterInfo item in DB.GetItems<ScoreCounterInfo>())
			{
				int value = _counts.GetValue(item, 0);
				int count = GameCountersUtils.GetCount(item);
				// Counters missing from the snapshot read as 0. Example: 40 before and 55 after
				// gives a reward of 15.
				if (count > value && GUIViewGameResourcePoint.HasPoint(item))
				{
					CurrencyRewardData o = new CurrencyRewardData
					{
						gameResource = item,
						count = count - value
					};
					GUIIndependentEffects.instance.Show(effectInfo, ShowOptions.None, o);
				}
			}
			return true;
		}
	}
}
