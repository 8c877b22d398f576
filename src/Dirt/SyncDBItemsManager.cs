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
			ArrayUtils.ForEach<TCopmonent>(this.components, (Action<TCopmonent>)((TCopmonent c) => c.Load(data)));
			ArrayUtils.ForEach<TCopmonent>(this.components, (Action<TCopmonent>)((TCopmonent c) => c.loaded = true));
			this._loaded = true;
		}

		public virtual void Reload(ServerProfileData data)
		{
			ArrayUtils.ForEach<TCopmonent>(this.components, (Action<TCopmonent>)((TCopmonent c) => c.Reload(data)));
		}
	}

}
