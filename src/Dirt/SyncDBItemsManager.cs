/*
 * Routes profile loads to the manager's components: a reset calls Load on each, any other load
 * calls Reload.
 */
using System;

namespace Vellatix.Dirt
{


public class SyncDBItemsManager<TItem, TCopmonent> : DBItemsManager<TItem, TCopmonent>, IProfileLoader where TItem : DBItem where TCopmonent : SyncComponent
{
		private bool _loaded;

		public void Reload(bool reset, ServerProfileData data)
		{
			if (reset)
			{
				this.Load(data);
			}
			else
			{
				this.Reload(data);
			}
		}

		public virtual void Load(ServerProfileData data)
		{
			// Every component loads before any is flagged loaded, so none is flagged while others
			// are still unloaded.
			ArrayUtils.ForEach(this.components, c => c.Load(data));
			ArrayUtils.ForEach(this.components, c => c.loaded = true);
			this._loaded = true;
		}

		public virtual void Reload(ServerProfileData data)
		{
			ArrayUtils.ForEach(this.components, c => c.Reload(data));
		}
	}

}
