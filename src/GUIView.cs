/*
 * A GUI element owned by a GUIGroupViews. It tracks whether it is shown or hidden, caches its
 * owner's database item, and forwards show, hide, refresh, parameter and data calls to virtual
 * hooks. Each show, hide or refresh notifies the view's data receivers afterward.
 */
namespace Vellatix
{
	using Vellatix.Json;
	using UnityEngine;

	public abstract class GUIView : GUIBehaviour
	{
		[System.NonSerialized]
		public GUIGroupViews parent;

		#region Check

		[SerializeField]
		private int _priority;

		public int priority {  get { return _priority; } }

		#endregion
		#region Visibility

		/// <summary>
		/// Both flags start false, so the first call may be either Show or Hide.
		/// </summary>
		private bool _showed;
		private bool _hided;

		public bool showed { get { return _showed; } }
		
		public bool hided { get { return _hided; } }

		#endregion

		#region Owner

		private DBItem _ownerInfo;

		public DBItem ownerInfo { get { return _ownerInfo; } }

		#endregion
		#region SourceHolder

		/// <summary>
		/// The view counts as an enabled data source only while it is shown.
		/// </summary>
		public override bool sourceEnabled {  get { return showed; } }
		
		#endregion

		#region Init
		
		private bool _changed = true;

		public void CheckInit(bool force)
		{
			// Without force, the owner item is read only once. The group forces a reread before
			// each message.
			if(!_changed && !force) return;

			if(parent == null)
			{
				Debug.LogWarning("No GUIObject for view " + name, this);
			}
			else
			{
				_ownerInfo = parent.GetDBItem<DBItem>();
			}

			_changed = false;
		}

		#endregion
		#region Visibility

		public void Show()
		{
			CheckInit(false);

			// A repeated Show logs an error and skips both OnShow and the receiver update.
			if(_showed)
			{
				Debug.LogError("View " + name + " for " + ownerInfo + " already showed");
				return;
			}

			_hided = false;
			_showed = true;
			OnShow();

			OnBehaviourUpdated();
		}

		public void Hide()
		{
			CheckInit(false);

			if(_hided)
			{
				Debug.LogError("View " + name + " for " + ownerInfo + " already hided");
				return;
			}

			_showed = false;
			_hided = true;
			OnHide();

			OnBehaviourUpdated();
		}

		protected virtual void OnShow()
		{
		}

		protected virtual void OnHide()
		{
		}

		#endregion
		#region Params

		public virtual void OnParams(object[] args)
		{
		}

		#endregion
		#region Data

		public virtual void OnLoadData(Hash hash)
		{
		}

		public virtual void OnSaveData(Hash hash)
		{
		}

		public virtual string GetDataCode()
		{
			return gameObject.name;
		}

		#endregion

		#region Refresh

		public void Refresh()
		{
			OnRefresh();
			OnBehaviourUpdated();
		}

		protected virtual void OnRefresh()
		{
		}

		#endregion

		public T GetOwner<T>() where T : GUIGroupViews
		{
			// Casting through object returns null when there is no parent, and throws if the
			// parent is not a T.
			return (T)(object)this.parent;
		}

		public T GetOwnerItem<T>() where T : DBItem
		{
			return (T)(object)this.ownerInfo;
		}

		protected void SendMessageToOwner(System.Action<GUIGroupViews> action)
		{
			this.SendMessageToOwner<GUIGroupViews>(action);
		}

		protected void SendMessageToOwner<T>(System.Action<T> action) where T : GUIGroupViews
		{
			// Does nothing when the view has no owner.
			var parent = this.GetOwner<T>();
			if(parent != null)
			{
				action(parent);
			}
		}
	}
}
