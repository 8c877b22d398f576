/*
 * Collects the GUIView components beneath it into a list ordered by priority, makes itself their
 * parent, and relays calls such as Refresh to them.
 */
namespace Vellatix
{
	using System.Collections.Generic;
	using UnityEngine;

	public class GUIGroupViews : GUIBehaviour
	{
		#region Views

		private List<GUIView> _views = new List<GUIView>(5);

		public IEnumerable<GUIView> views {  get { return _views.AsReadOnly(); } }

		#endregion
		#region SourceHolder

		public override bool sourceEnabled { get { return true; } }

		#endregion

		#region Init

		[SerializeField]
		private bool _dynamicGroup;
		private bool _inited;

		protected bool dynamicGroup { get { return _dynamicGroup; } }

		private void Awake()
		{
			this.InitGroup();
		}

		private void InitGroup()
		{
			// A static group gathers its views once. A dynamic group gathers them again on every
			// message.
			if(_inited && !_dynamicGroup) return;

			foreach(var view in _views)
			{
				// Old views lose their parent first, so views that are no longer found keep no
				// stale link.
				view.parent = null;
			}

			_views.Clear();
			this.GetComponentsInChildren(true, _views);
			// Inactive children are included, but views whose nearest GUIGroupViews is a nested
			// group are dropped.
			_views.RemoveAll(v => !IsParent(v.gameObject));
			_views.Sort(v => v.priority);

			foreach(var view in _views)
			{
				view.parent = this;
			}

			Init();

			_inited = true;
		}

		protected virtual void Init()
		{
		}

		#endregion

		protected void SendMessageToViews(System.Action<GUIView> action)
		{
			this.SendMessageToViews<GUIView>(action);
		}

		protected void SendMessageToViews<T>(System.Action<T> action) where T : GUIView
		{
			InitGroup();

			foreach(var view in _views.Where(ObjectUtils.IsAlive).SelectOfType<T>())
			{
				// Each view rereads its owner item before the action runs.
				view.CheckInit(true);
				action(view);
			}
		}

		public void RefreshViews()
		{
			SendMessageToViews(v => v.Refresh());
		}

		public bool IsParent(GameObject go)
		{
			var parent = go.GetComponentInParent<GUIGroupViews>(true);
			return parent == this;
		}
	}
}
