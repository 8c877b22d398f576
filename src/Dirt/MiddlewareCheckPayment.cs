/*
 * Snapshots every GameCurrencyInfo count before a server command and, after it, shows effectInfo
 * for each currency that dropped and has a GUI resource point. The pre-step must run first,
 * because _counts holds its snapshot.
 */
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckPayment : ServerMiddleware
	{
		private Dictionary<GameCurrencyInfo, int> _counts = new Dictionary<GameCurrencyInfo, int>();

		public GUIIndependentEffectInfo effectInfo;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			_counts.Clear();
			foreach (GameCurrencyInfo item in DB.GetItems<GameCurrencyInfo>())
			{
				_counts.AddOrSet(item, GameCountersUtils.GetCount(item));
			}
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			foreach (GameCurrencyInfo item in DB.GetItems<GameCurrencyInfo>())
			{
				// Currencies missing from the snapshot read as 0. Example: 100 before and 70 after
				// gives a payment of 30.
				int value = _counts.GetValue(item, 0);
				int count = GameCountersUtils.GetCount(item);
				if (count < value && GUIViewGameResourcePoint.HasPoint(item))
				{
					PaymentData o = new PaymentData
					{
						gameResource = item,
						count = value - count
					};
					GUIIndependentEffects.instance.Show(effectInfo, ShowOptions.None, o);
				}
			}
			return true;
		}
	}
}
