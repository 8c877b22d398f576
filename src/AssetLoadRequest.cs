/*
 * Base for jobs that load a Unity asset of type T, holding its path and the immediate flag.
 */
using UnityEngine;

namespace Vellatix
{
	public abstract class AssetLoadRequest<T> : AsyncJob<T>
		where T : Object
	{
		public readonly string path;
		public readonly bool immediate;

		public AssetLoadRequest(string path, bool immediate)
		{
			this.path = path;
			this.immediate = immediate;
		}
	}
}
