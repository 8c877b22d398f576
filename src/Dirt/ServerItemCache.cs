/*
 * Caches server items by id and batches lookups. GetData answers from CheckData or the cache;
 * otherwise it queues the id and starts a single loader that sends all queued ids in one command
 * once the profile is logged in. Decoded results are stored under their own id, and dataChanged
 * fires after each successful batch or clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ServerItemCache< T, TInstance > : MonoBehaviour
		where T : IServerItem
		where TInstance : Vellatix.Json.IJsonDecoding, T
	{
		/// <summary>
		/// Being static in a generic class, each closed ServerItemCache type has its own event,
		/// shared by all of its instances.
		/// </summary>
		public static event System.Action dataChanged;

		[NotNullField]
		public GameServerCommandInfo loadDataCommand;

		[NotNullField]
		[NotEmptyFiled]
		public string inputFieldName = "ids";

		[NotNullField]
		[NotEmptyFiled]
		public string outputFieldName = "items";

		public bool clearCacheOnLogin = true;

		Dictionary< string, T > _cache = new Dictionary< string, T >();
		HashSet< string > _requestIds = new HashSet< string >();
		bool _dataLoading;

		#region Monobehaviour methods

		void OnEnable()
		{
			ServerProfile.loggedIn += OnLoggedIn;
		}

		void OnDisable()
		{
			ServerProfile.loggedIn -= OnLoggedIn;
		}

		#endregion

		#region Events

		void OnLoggedIn()
		{
			if (clearCacheOnLogin)
			{
				ClearAll();
			}
		}

		#endregion

		/// <summary>
		/// Hook for subclasses to supply data before the cache is checked; the base version finds
		/// nothing.
		/// </summary>
		protected virtual bool CheckData( string id, out T data )
		{
			data = default( T );

			return false;
		}

		public T GetData( string id, bool load )
		{
			if (string.IsNullOrEmpty(id))
			{
				Debug.LogWarning("Cant use empty id");
				return default(T);
			}
			
			T data;
			// An id the server did not return is cached as default(TInstance). It still counts as
			// found, so it is not requested again.
			if (CheckData(id, out data) ||
			    _cache.TryGetValue(id, out data))
			{
				return data;
			}

			if (load)
			{
				_requestIds.Add(id);

				// A loader that is already running drains the set, so later ids simply join it.
				if (!_dataLoading)
				{
					StartCoroutine(C_LoadData());
				}
			}

			return default(T);
		}

		IEnumerator C_LoadData()
		{
			_dataLoading = true;

			// Waiting one frame lets ids requested in the same frame go out in a single command.
			yield return null;

			ServerProfile serverProfile = AppModules.GetInstance< ServerProfile >();

			bool hasRequest = true;

			while (hasRequest)
			{
				while (!serverProfile.isLoggedIn)
				{
					yield return null;
				}

				hasRequest = _requestIds.Any();

				// With the set empty, continue re-tests the outer condition, which is now false,
				// so the loader ends.
				if (!hasRequest)
				{
					continue;
				}

				string[] ids = _requestIds.ToArray();

				var command = GameServer.instance.CreateCommand(loadDataCommand);

				command.data.Set( inputFieldName, ids );

				yield return command.start();

				if (ServerCommandUtils.GetResultFlag(command))
				{
					// Only the ids that were sent are removed; ids queued while the command ran
					// stay for the next pass.
					ids.ForEach(id => _requestIds.Remove(id));
					// Placeholders go in for every sent id first, then decoded items overwrite
					// them by their id.
					ids.ForEach(id => _cache.AddOrSet(id, default(TInstance)));

					command.result
						.GetChildren< IDictionary< string, object > >(outputFieldName)
						.Select(jo => CreateInstance(jo))
						.ForEach(data => _cache.AddOrSet(data.id, data));

					OnDataChanged();

					yield return null;
				}
				else
				{
					// On failure, the ids stay queued and are retried after one second.
					yield return new WaitForSeconds(1.0f);
				}
			}

			_dataLoading = false;
		}

		protected virtual TInstance CreateInstance( IDictionary< string, object > data )
		{
			return data.CreateDecoding< TInstance >();
		}

		public void ClearAll()
		{
			// Stopping coroutines ends any running loader, so _dataLoading is reset to let the
			// next GetData start a fresh one.
			StopAllCoroutines();

			_dataLoading = false;
			_requestIds.Clear();
			_cache.Clear();

			OnDataChanged();
		}

		public void ClearCacheForId( string id )
		{
			_cache.Remove( id );

			OnDataChanged();
		}

		void OnDataChanged()
		{
			dataChanged.SafeInvoke();
		}
	}
}
