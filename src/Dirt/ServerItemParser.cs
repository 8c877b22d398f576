/*
 * Per-type hooks that ServerItems uses to read an item's id from JSON and to create a new
 * instance, with default behaviour when no hook is set.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt {
	public class ServerItemParser<T> where T : ServerItem {
		public Func<IDictionary<string, object>, string> customGetId;
		public Func<IDictionary<string, object>, T> customCreateInstance;

		#region Parse

		// -------------------- GET_ID --------------------
		public string GetId(IDictionary<string, object> jsonObject) {
			// Looks for "id", then "_id", then calls customGetId only if both are missing or
			// empty; e.g. {"_id": "x"} gives "x".
			string id = jsonObject.GetString("id",jsonObject.GetString("_id", string.Empty));
			if (string.IsNullOrEmpty(id) && customGetId != null) {
				id = customGetId(jsonObject);
			}
			return id;
		}

		// -------------------- CREATE_INSTANCE --------------------
		public T CreateInstance(IDictionary<string, object> jsonObject) {
			if (customCreateInstance != null) {
				return customCreateInstance(jsonObject);
			}
			// Without a custom factory T must have a public parameterless constructor.
			return Activator.CreateInstance<T>();
		}

		#endregion
	}
}
