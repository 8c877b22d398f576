/*
 * Base for modules that map playable items to their entries: subclasses register entries with
 * AddItemEntry, keyed by each entry's info, and Play starts a ride through ServerMatchmaking,
 * which reports back through OnPlayResult. The non-generic IPlayableModuleBase members cast
 * IPlayableInfo to TItem, so an info of another type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class PlayableModule<TItem, TEntry> : MonoBehaviour, IProfileLoader, IPlayableModuleBase where TItem : IPlayableInfo where TEntry : IPlayableBaseEntry
	{
		/// <summary>
		/// A live view of the dictionary's values, so it reflects later AddItemEntry calls.
		/// </summary>
		public ICollection<TEntry> entries
		{
			get
			{
				return this._items.Values;
			}
		}

		public ICollection<TItem> items
		{
			get
			{
				return this._items.Keys;
			}
		}

		RideRoomInfo IPlayableModuleBase.roomInfo
		{
			get
			{
				return this.roomInfo;
			}
		}

		GameServerCommandInfo IPlayableModuleBase.startRideCommand
		{
			get
			{
				return this.startRideCommand;
			}
		}

		GameServerCommandInfo IPlayableModuleBase.finishRideCommand
		{
			get
			{
				return this.finishRideCommand;
			}
		}

		public abstract void Reload(bool reset, ServerProfileData data);

		private void Awake()
		{
			this.Init();
		}

		protected virtual void Init()
		{
		}

		protected void AddItemEntry(TEntry entry)
		{
			// Add throws on a duplicate info, so each item can be registered only once.
			this._items.Add((TItem)((object)entry.info), entry);
		}

		public virtual void Play(TItem item, bool forse)
		{
			Debug.Log("Play level: " + item);
			AppModules.GetInstance<ServerMatchmaking>().StartRide(item, new Action<bool>(this.OnPlayResult));
		}

		protected virtual void OnPlayResult(bool result)
		{
		}

		public virtual TEntry GetItemEntry(TItem item)
		{
			// default(TEntry) is the fallback passed for an unregistered item.
			return this._items.GetValue(item, default(TEntry));
		}

		IPlayableBaseEntry IPlayableModuleBase.GetItemEntry(IPlayableInfo info)
		{
			return this.GetItemEntry((TItem)((object)info));
		}

		void IPlayableModuleBase.Play(IPlayableInfo info)
		{
			// Interface callers always play with forse set to false.
			this.Play((TItem)((object)info), false);
		}

		[NotNullField]
		public RideRoomInfo roomInfo;

		[NotNullField]
		public GameServerCommandInfo startRideCommand;

		[NotNullField]
		public GameServerCommandInfo finishRideCommand;

		public bool canShowMenuIfLocked;

		[NotNullField]
		public PointType pointsType;

		private readonly Dictionary<TItem, TEntry> _items = new Dictionary<TItem, TEntry>();
	}
}
