/*
 * Fetches server time as plain text from the host URL in data, times the download with UTC stamps
 * and reports through a ServerTimeRequest.
 */
using Vellatix.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class WebServiceServerTimeProvider : MonoBehaviour, IServerTimeProvider
	{
		private WWW _currentWww;

		private void DisposeCurrentWww()
		{
			if (_currentWww != null)
			{
				_currentWww.Dispose();
				_currentWww = null;
			}
		}

		private void OnDestroy()
		{
			DisposeCurrentWww();
		}

		ServerTimeRequest IServerTimeProvider.CreateRequest(IDictionary<string, object> data)
		{
			// Only one request runs at a time: any earlier C_Request is stopped, and its request
			// stays not done.
			StopAllCoroutines();
			DisposeCurrentWww();
			var serverTimeHost = data.GetString("serverTimeHost", global::System.String.Empty);
			var request = new ServerTimeRequest();
			StartCoroutine(C_Request(request, serverTimeHost));
			return request;
		}

		private IEnumerator C_Request(ServerTimeRequest request, string host)
		{
			var startedAt = global::System.DateTime.UtcNow;
			var www = new WWW(host);
			_currentWww = www;
			yield return www;
			var finishedAt = global::System.DateTime.UtcNow;
			
			long ticks = 0;
			bool success = false;
			System.DateTime serverTime = default(System.DateTime);
			try 
			{
				// The body must be a millisecond count, which is scaled to ticks and shifted by a
				// fixed offset; unparsable text is logged and the request finishes unsuccessfully.
				ticks = long.Parse(www.text) * System.TimeSpan.TicksPerMillisecond + 621355968000000000L;
				serverTime = new System.DateTime(ticks);
				success = true;
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
			
			DisposeCurrentWww();
			
			request.startedAt = startedAt;
			request.finishedAt = finishedAt;
			request.Finish(success, serverTime);
		}
	}
}
