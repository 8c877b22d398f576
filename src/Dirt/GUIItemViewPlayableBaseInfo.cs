/*
 * Exposes a playable entry's title, power requirement and playability, and starts it through its
 * module only when its lock source is open.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewPlayableBaseInfo : GUIItemView
	{
		public IPlayableInfo info { get { return GetItem<IPlayableInfo>(); } }
		
		public IPlayableBaseEntry entry { get { return info.GetEntry(); } }
		public string title { get { return entry.title; } }
		public int minBikePower { get { return entry.minBikePower; } }
		public bool enoughBikePower { get { return true; } }
		public bool canPlay { get { return entry.canPlay; } }

        public ILockable lockSource { get { return entry.lockSource; } }
        
		public virtual void Play()
		{
			// A locked entry only logs a warning, and the module's Play is not called.
			if(lockSource.IsLocked())
			{
				Debug.LogWarning("Level is locked");
				return;
			}

			info.GetModule().Play(info);
		}

	}
}
