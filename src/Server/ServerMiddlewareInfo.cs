/*
 * Database item for a ServerMiddleware prefab, with switches for the middleware and each phase and
 * a priority per phase, 1000 by default.
 */
using UnityEngine;

namespace Vellatix.Server
{
	[DBPrefab(typeof(ServerMiddleware))]
	public class ServerMiddlewareInfo : DBItem
	{
		public bool enabled = true;
		public bool preProcess = true;
		public int preProcessPriority = 1000;
		public bool postProcess = true;
		public int postProcessPriority = 1000;
	}
}
