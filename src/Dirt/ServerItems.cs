/*
 * Static store of server items, kept as one list per exact type, plus an optional parser per type.
 * SetItems replaces a type's whole list from a JSON batch, reusing items whose id matches.
 * UpdateItem inserts or refreshes a single item and RemoveItem drops items by id. The exists flag
 * tracks list membership, and the added, updated and removed events report every change.
 */
using System.Collections.Generic;
using Vellatix.Collections;
using System.Linq;
using System;

namespace Vellatix.Dirt {
	public class ServerItems {
		#region Static

		// -------------------- EVENTS --------------------
		public static event Action<ServerItem> itemRemoved;
		public static event Action<ServerItem> itemAdded;
		public static event Action<ServerItem> itemUpdated;

		// -------------------- VARS --------------------
		static Dictionary<Type, List<ServerItem>> _items = new Dictionary<Type, List<ServerItem>>();
		/// <summary>
		/// Values are ServerItemParser&lt;T&gt; kept as object under typeof(T), and cast back in
		/// GetItemParser.
		/// </summary>
		static Dictionary<Type, object> _itemParsers = new Dictionary<Type, object>();

		// -------------------- SET_ITEM_PARSER --------------------
		public static void SetItemParser<T>(ServerItemParser<T> parser) where T : ServerItem {
			// Replaces any parser already set for T.
			_itemParsers.AddOrSet(typeof(T), parser);
		}

		// -------------------- GET_ITEM_PARSER --------------------
		public static ServerItemParser<T> GetItemParser<T>() where T : ServerItem {
			object value = _itemParsers.GetValue(typeof(T), null);
			if (value == null) {
				// A default parser is created on first request and kept, so hooks set on it later
				// apply to every later lookup.
				value = new ServerItemParser<T>();
				_itemParsers.AddOrSet(typeof(T), value);
			}
			return (ServerItemParser<T>) value;
		}

		// -------------------- GET_ITEMS --------------------
		public static SelectionCollection<T> GetItems<T>() where T : ServerItem {
			// Lists are keyed by the exact type, so items stored under a subclass do not appear
			// when asking for the base type.
			return GetItemList<T>().ToSelectionCollection(i => (T) i);
		}

		// -------------------- SET_ITEMS --------------------
		public static void SetItems<T>(IEnumerable<IDictionary<string, object>> jsonObjects) where T : ServerItem {
			List<ServerItem> items = GetItemList<T>();

			// Every current item is first marked missing; those matched by the incoming JSON are
			// marked present again, and the rest raise itemRemoved. Example: stored {a, b} and
			// JSON {b, c} reload b, create c and remove a.
			foreach (ServerItem item in items) {
				item.exists = false;
			}

			// The old items are copied out before the list is cleared, so matching by id can still
			// find them.
			HashSet<ServerItem> existingItems = new HashSet<ServerItem>(items);
			items.Clear();

			foreach (IDictionary<string, object> jsonObject in jsonObjects) {
				T item = UpdateItem<T>(existingItems, true, jsonObject);
				item.exists = true;
				items.Add(item);
			}

			foreach (ServerItem item in existingItems) {
				if (!item.exists) {
					CommonUtils.SafeInvoke(itemRemoved, item);
				}
			}
		}

		// -------------------- REMOVE_ITEM --------------------
		public static void RemoveItem<T>(string id) where T : ServerItem {
			List<ServerItem> items = GetItemList<T>();

			foreach (ServerItem item in items) {
				if (item.id == id) {
					item.exists = false;
					// itemRemoved fires while the item is still in the list; the list is pruned
					// only afterwards.
					CommonUtils.SafeInvoke(itemRemoved, item);
				}
			}

			items.RemoveAll(i => i.id == id);
		}

		// -------------------- UPDATE_ITEM --------------------
		public static void UpdateItem<T>(IDictionary<string, object> jsonObject) where T : ServerItem {
			List<ServerItem> items = GetItemList<T>();

			// A new instance starts with exists false, which is how a freshly created item is told
			// apart from an existing one that only needs appending.
			T item = UpdateItem<T>(items, true, jsonObject);
			if (!item.exists) {
				item.exists = true;
				items.Add(item);
			}
		}

		#endregion

		#region Utils

		// -------------------- GET_ITEM_LIST --------------------
		static List<ServerItem> GetItemList<T>() where T : ServerItem {
			List<ServerItem> result;
			if (!_items.TryGetValue(typeof(T), out result)) {
				result = new List<ServerItem>();
				_items.Add(typeof(T), result);
			}
			return result;
		}

		// -------------------- UPDATE_ITEM --------------------
		static T UpdateItem<T>(ICollection<ServerItem> existingItems, bool canInsert, IDictionary<string, object> jsonObject) where T : ServerItem {
			ServerItemParser<T> parser = GetItemParser<T>();

			string id = parser.GetId(jsonObject);
			if (string.IsNullOrEmpty(id)) {
				UnityEngine.Debug.LogWarningFormat("Server item with empty id {0}", jsonObject);
			}

			ServerItem item = existingItems.FirstOrDefault(i => i.id == id);
			if (item != null) {
				item.Reload(jsonObject);
				CommonUtils.SafeInvoke(itemUpdated, item);

			} else if (canInsert) {
				item = parser.CreateInstance(jsonObject);
				// The id is set before Init so SelfLoad keeps it instead of reading it again.
				item.SetId(id);
				item.Init(jsonObject);
				CommonUtils.SafeInvoke(itemAdded, item);
			}

			return (T) item;
		}

		#endregion
	}
}
