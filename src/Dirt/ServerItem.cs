/*
 * Base for items received from the server: it holds an id, a name and an exists flag and fills
 * them from a JSON dictionary. Init and the IJsonDecoding path both run SelfLoad and then the
 * overridable Reload. ServerItems calls only Reload when refreshing an item it already has.
 */
using Vellatix.Collections;
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class ServerItem : IUnique, IServerItem, IJsonDecoding {
		string _id;
		string _name;

		/// <summary>
		/// Set by ServerItems: true while the item is in its type's list, false once it has been
		/// dropped.
		/// </summary>
		public bool exists;

		public string id {
			get { return _id; }
		}

		public virtual string name {
			get { return _name; }
		}

		#region Init

		// -------------------- INIT --------------------
		public virtual void Init(IDictionary<string, object> jsonObject) {
			SelfLoad(jsonObject);
			Reload(jsonObject);
		}

		// -------------------- SET_ID --------------------
		public void SetId(string id) {
			_id = id;

			// An empty id is only logged; it is still stored.
			if (string.IsNullOrEmpty(_id)) {
				Debug.LogWarningFormat("Empty id for {0}", GetType().Name);
			}
		}

		// -------------------- SELF_LOAD --------------------
		protected void SelfLoad(IDictionary<string, object> jsonObject) {
			// An id already given through SetId wins; otherwise it is read with the parser
			// registered for the base ServerItem type, not the subclass parser.
			if (string.IsNullOrEmpty(_id)) {
				_id = ServerItems.GetItemParser<ServerItem>().GetId(jsonObject);
			}
			
			// The id is passed as the fallback value for the name.
			jsonObject.TryGet("name", out _name, _id);
		}

		// -------------------- CUSTOM_LOAD_ID --------------------
		protected virtual string CustomLoadId(IDictionary<string, object> jsonObject) {
			return null;
		}

		// -------------------- RELOAD --------------------
		public virtual void Reload(IDictionary<string, object> jsonObject) {
			
		}

		#endregion

		#region IJsonDecoding

		// -------------------- DECODE --------------------
		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject) {
			SelfLoad(jsonObject);
			Reload(jsonObject);
		}

		#endregion
	}
}
