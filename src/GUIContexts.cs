/*
 * Shows and hides context forms by reference counting. Each context item keeps a count of the open
 * frame and popups that list it. Frame and popup events, subscribed only while the component is
 * enabled, move those counts up or down and flag a change when a count lands on 0 or 1. They then
 * call UpdateContexts, which shows every context with a positive count and hides the rest. Showing
 * and hiding run as coroutines that create or destroy the context form and drive its views and
 * effects.
 */
namespace Vellatix
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	
	public class GUIContexts : GUIModule<GUIContextInfo>
	{
		public static GUIContexts instance {  get { return (GUIContexts)GUIModule<GUIContextInfo>.instance; } }

		#region Contexts

		/// <summary>
		/// One entry per context item from the database, built once in Init. Every lookup in this
		/// class dereferences the result, so each item passed in must be a key here.
		/// </summary>
		private Dictionary<GUIContextInfo, ContextElementData> _contexts;

		protected override void Init()
		{
			_contexts = DB
				.GetItems<GUIContextInfo>()
				.ToDictionary(k => k, v =>
				              {
								  var result = new ContextElementData();
								  result.item = v;
								  return result;
							  });
		}

		protected override ElementData GetElementData(GUIContextInfo item)
		{
			return _contexts.GetValue(item, null);
		}

		private void OnEnable()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnFrameBeforeShow;
			GUIFrames.stackCleared += OnFrameStackCleared;
			GUIModule<GUIPopupInfo>.beforeShow += OnPopupBeforeShow;
			GUIModule<GUIPopupInfo>.beforeHide += OnPopupBeforeHide;
		}
		
		private void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnFrameBeforeShow;
			GUIFrames.stackCleared -= OnFrameStackCleared;
			GUIModule<GUIPopupInfo>.beforeShow -= OnPopupBeforeShow;
			GUIModule<GUIPopupInfo>.beforeHide -= OnPopupBeforeHide;
		}
		
		/// <summary>
		/// Frame whose contexts currently hold a link. The next frame switch releases these links
		/// before it links the new frame's contexts.
		/// </summary>
		private GUIFrameInfo _prevFrame = null;
		private void OnFrameBeforeShow(GUIFrameInfo frameInfo)
		{
			if(_prevFrame != null)
			{
				ChangeLinks(_prevFrame.contexts, false);
			}
			if(frameInfo != null)
			{
				ChangeLinks(frameInfo.contexts, true);
			}

			_prevFrame = frameInfo;
			UpdateContexts(ShowOptions.Force);
		}

		private void OnFrameStackCleared()
		{
			// Passing null releases the last frame's contexts and links none.
			OnFrameBeforeShow(null);
		}

		private void OnPopupBeforeShow(GUIPopupInfo popupInfo)
		{
			ChangeLinks(popupInfo.contexts, true);
			UpdateContexts(ShowOptions.Force);
		}

		private void OnPopupBeforeHide(GUIPopupInfo popupInfo)
		{
			ChangeLinks(popupInfo.contexts, false);
			UpdateContexts(ShowOptions.Force);
		}

		private bool _changed = false;
		private void ChangeLinks(GUIContextInfo[] contexts, bool add)
		{
			ChangeLinks(contexts, add ? +1 : -1);
		}

		private void ChangeLinks(GUIContextInfo[] contexts, int count)
		{
			foreach(var context in contexts)
			{
				var element = _contexts.GetValue(context, null);
				element.linksCount += count;
				// Only counts that land on 0 or 1 flag a change. Example: a frame lists X, and a
				// popup lists X and Y. Showing the popup moves X to 2 and Y to 1. Hiding it moves
				// X back to 1 and Y to 0, so Y is hidden and X is only refreshed.
				if(element.linksCount == 0 || element.linksCount == 1)
				{
					_changed = true;
				}
			}
		}

		private void UpdateContexts(ShowOptions options)
		{
			// With nothing flagged, the pass is skipped. Otherwise every context is reconciled,
			// not just the ones whose counts moved.
			if(!_changed) return;
			foreach(var kvp in _contexts)
			{
				var ed = kvp.Value;
				if(ed.linksCount > 0)
				{
					AddContext(ed.item, options);
				}
				else
				{
					RemoveContext(ed.item, options);
				}
			}
		}

		private void AddContext(GUIContextInfo item, ShowOptions options)
		{
			var info = _contexts.GetValue(item, null);
			// A context that is already visible or appearing is refreshed in place rather than
			// shown again.
			if(info.isReady || info.isShowing)
			{
				info.component.RefreshViews();
				return;
			}

			// Any running transition is stopped before a new show starts.
			info.Stop();
			this.Show(item, options);
		}

		private void RemoveContext(GUIContextInfo item, ShowOptions options)
		{
			var info = _contexts.GetValue(item, null);
			// The context is already hidden or on its way out, so there is nothing to do.
			if(info.isClean || info.isHiding) return;

			info.Stop();
			this.Hide(item, options);
		}

		protected override Coroutine StartShow(GUIModule<GUIContextInfo>.ShowData data)
		{
			return this.StartCoroutine(C_Show, data);
		}

		private IEnumerator C_Show(GUIModule<GUIContextInfo>.ShowData showData)
		{
			var showImmediate = showData.options.IsFlag(ShowOptions.ShowImmediate);
			var info = showData.item;
			var args = showData.args;

			var elementData = _contexts.GetValue(info, null);
			// The form is created on the first show and kept in the element data for later shows.
			var form = elementData.GetComponent<GUIContext>();
			if(form == null)
			{
				form = this.CreateInstance<GUIContext>(info);
				elementData.component = form;
			}

			elementData.state = GUIModuleState.Showing;
			// A form whose views are already shown skips the before-show event and the effects,
			// but still becomes ready.
			if(!form.showed)
			{
				InvokeBeforeShow(info);

				form.SetViewsParams(args);
				form.ShowViews();

				if(showImmediate)
				{
					form.ShowEffectsImmediate();
				}
				else
				{
					var coroutine = form.ShowEffects();
					if(coroutine != null)
					{
						yield return coroutine;
					}
				}
			}

			// A stopped show ends here without marking the element ready or raising the after-show
			// event.
			if(showData.stop) yield break;

			elementData.Ready();
			InvokeAfterShow(info);
		}

		protected override Coroutine StartHide(GUIModule<GUIContextInfo>.ShowData data)
		{
			return this.StartCoroutine(C_Hide, data);
		}

		private IEnumerator C_Hide(GUIModule<GUIContextInfo>.ShowData showData)
		{
			var hideImmediate = showData.options.IsFlag(ShowOptions.HideImmediate);
			var info = showData.item;

			var elementData = _contexts.GetValue(info, null);
			elementData.state = GUIModuleState.Hiding;
			var form = elementData.GetComponent<GUIContext>();
			if(form == null)
			{
				// With no form there is nothing to animate. The element is cleared at once and no
				// hide events are raised.
				elementData.Clear(true, false);
				yield break;
			}

			if(!form.hided)
			{
				InvokeBeforeHide(info);
				
				form.HideViews();

				if(hideImmediate)
				{
					form.HideEffectsImmediate();
				}
				else
				{
					var coroutine = form.HideEffects();
					if(coroutine != null)
					{
						yield return coroutine;
					}
				}
			}

			// The form is destroyed before the stop check, so even a stopped hide removes it.
			DestroyInstance(form);

			if(showData.stop) yield break;

			elementData.Clear(true, false);
			InvokeAfterHide(info);
		}

		/// <summary>
		/// Element data plus the number of frames and popups that currently link this context.
		/// </summary>
		protected class ContextElementData : ElementData
		{
			public int linksCount;
		}

		#endregion
	}
}
