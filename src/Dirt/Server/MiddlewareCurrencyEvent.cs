/*
 * After a command with a true result flag and known command info, reads the result's
 * currenciesChanges section and raises currencyChanged for each configured currency whose change
 * is nonzero. Only currencies in the currencies array are checked, and each is looked up by its
 * name.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	public class MiddlewareCurrencyEvent : ServerMiddleware
	{
		public class ResourceChangeData
		{
			public ServerCommand command;

			public GameServerCommandInfo commandInfo;

			public GameCurrencyInfo currency;

			/// <summary>
			/// The change read from currenciesChanges, which may be negative; it is never 0.
			/// </summary>
			public int count;
		}

		public GameCurrencyInfo[] currencies;

		public static event Action<ResourceChangeData> currencyChanged;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			bool resultFlag = command.GetResultFlag();
			if (!resultFlag)
			{
				return true;
			}
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo == null)
			{
				return true;
			}
			IDictionary<string, object> childOrCreate = command.result.GetChildOrCreate("currenciesChanges");
			GameCurrencyInfo[] array = currencies;
			foreach (GameCurrencyInfo gameCurrencyInfo in array)
			{
				// A currency absent from the section reads as 0 and raises nothing. Example: a
				// section holding -20 under the currency's name raises one event with count -20.
				int changeCount = childOrCreate.GetInt32(gameCurrencyInfo.name, 0);
				if (changeCount != 0)
				{
					MiddlewareCurrencyEvent.currencyChanged.SafeInvoke(new ResourceChangeData
					{
						command = command,
						commandInfo = serverCommandInfo,
						currency = gameCurrencyInfo,
						count = changeCount
					});
				}
			}
			return true;
		}
	}
}
