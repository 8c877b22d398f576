/*
 * Shows the 3D model of the view's current case under point and drives its open and reset
 * animations. CheckModel rebuilds only when the item has changed since the last build.
 * RecreateModel destroys the old model before instantiating the new one.
 */
using UnityEngine;
using Vellatix;
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewGameCaseInfoModel : GUIItemView
	{
		public Transform point;
		public bool receiveShadows;
		private GameCaseInfo _currentCaseInfo;
		private GameObject _currentModel;
		private Animator _animator;
		private bool _opened;
		public GameCaseInfo info
		{
			get { return GetItem<GameCaseInfo> (); }
		}
		public bool opened
		{
			get { return _opened; }
		}
		public void CheckModel ()
		{
			if (_currentCaseInfo != info) {
				_currentCaseInfo = info;
				RecreateModel ();
			}
		}
		public void RecreateModel ()
		{
			ClearModel ();
			if (info != null) {
				var currentModel = info.InstantiatePrefab (point);
				currentModel.transform.parent = transform;
				// The &= can only turn shadows off: a renderer keeps receiving shadows only if it
				// already did and receiveShadows is set.
				currentModel.GetComponentsInChildren<Renderer>(true).ForEach(r => r.receiveShadows &= receiveShadows);
				currentModel.transform.parent = point;
				currentModel.transform.localScale = Vector3.one;
				currentModel.SetChildrenLayer (point.gameObject.layer, false);
				_currentModel = currentModel;
				// This is set again because ClearModel nulled it; without it, CheckModel would
				// rebuild on every call.
				_currentCaseInfo = info;
				_animator = _currentModel.GetComponentInChildren<Animator> ();
			}
		}
		public void ClearModel ()
		{
			if (_currentModel != null)
				_currentModel.DestroySelf ();
			_currentCaseInfo = null;
			_animator = null;
			_opened = false;
		}
		public void ResetEffect ()
		{
			_opened = false;
			_animator.SetTrigger ("Reset");
		}
		public void OpenEffect ()
		{
			_animator.SetTrigger ("Open");
			_opened = true;
		}
	}
}
