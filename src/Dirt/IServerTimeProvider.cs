using System.Collections.Generic;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A source of the server time: each request is one timed query (ServerTimeSynchronizer).
	/// </summary>
	public interface IServerTimeProvider
	{
		ServerTimeRequest CreateRequest(IDictionary<string, object> data);
	}
}
