/*
 * When the command's options set checkResult, this leaves result["result"] true only if the server
 * sent true and the command had no error and no timeout. It creates the result hash when that is
 * null.
 */
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class MiddlewareCheckResult : ServerMiddleware
	{
		protected override bool PostProcessImmediate(ServerCommand command)
		{
			if (!command.options.GetBool("checkResult", false))
			{
				return true;
			}
			IDictionary<string, object> hash = command.result;
			if (hash == null)
			{
				hash = new Hash();
				command.result = hash;
			}
			bool value = !command.hasError && !command.timeout && hash.GetBool("result", false);
			hash.Set("result", value);
			return true;
		}
	}
}
