/*
 * View group created from a prefab for a nested local context, linked to a parent group and fed
 * parameters by its owner. Assigning the parent refreshes it and turns it on as a source. Show,
 * Hide and parameter delivery fan out to every child view.
 */
using Vellatix;


using UnityEngine;

namespace Vellatix.Dirt {
	public class GUILocalContext : GUIGroupViews {
		GUIGroupViews _parent;

		public GUIGroupViews parent {
			get { return _parent; }
			set {
				_parent = value;
				OnBehaviourUpdated();
			}
		}

		public GUILocalContextInfo info {
			get { return this.GetDBItem<GUILocalContextInfo>(); }
		}

		public DBItem parentInfo {
			// Needs a parent assigned; otherwise _parent is null and the call fails.
			get { return _parent.GetDBItem<DBItem>(); }
		}

		/// <summary>
		/// Acts as a data source only once a parent is set.
		/// </summary>
		public override bool sourceEnabled {
			get { return _parent != null; }
		}

		public void SetViewsParams(object[] args) {
			// Null or empty arguments leave the views alone; otherwise every view receives the
			// arguments first and is then refreshed.
			if (args != null && args.Length > 0) {
				SendMessageToViews(v => v.OnParams(args));
				SendMessageToViews(v => v.Refresh());
			}
		}
	
		public void Show() {
			SendMessageToViews(v => v.Show());
		}
	
		public void Hide() {
			SendMessageToViews(v => v.Hide());
		}
	}
	
	[DBPrefab(typeof(GUILocalContext))]
	public class GUILocalContextInfo : DBItem {
	}
}
