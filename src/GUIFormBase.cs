/*
 * Base for forms that move through Hided, Showing, Showed and Hiding as their child GUIFormEffect
 * components play. Show and hide each have a Pre step that checks the allowed prior states,
 * collects the effects and enters the transitional state. They also have a Post step that sets the
 * final state. The effects either run as coroutines or snap immediately. Every state change raises
 * virtual hooks and the stateChanged event. View helpers forward show, hide, parameters and
 * per-view data to child views.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix {
    public abstract class GUIFormBase : GUIGroupViews {
        public event Action stateChanged;

        private readonly List<GUIFormEffect> _effects = new List<GUIFormEffect>(5);
        private GUIFormState _state;
        private bool _effectsInited;

        public GUIFormState state {
            get {
                return _state;
            }
            // The hook, OnBehaviourUpdated and the public event fire in this order on every
            // assignment, even when the value is unchanged.
            private set {
                _state = value;
                OnStateChanged();
                OnBehaviourUpdated();
                CommonUtils.SafeInvoke(stateChanged);
            }
        }

        public bool showed { get { return _state.IsFlag(GUIFormState.Showed); } }
        public bool hided { get { return _state.IsFlag(GUIFormState.Hided); } }
        public bool showing { get { return _state.IsFlag(GUIFormState.Showing); } }
        public bool hiding { get { return _state.IsFlag(GUIFormState.Hiding); } }

        protected void InitEffects() {
            // The effect list is gathered once, unless the group is dynamic, in which case it is
            // rebuilt on every show or hide.
            if(_effectsInited && !dynamicGroup) {
                return;
            }
            GetComponentsInChildren(true, _effects);
            // Drops collected effects for which IsParent returns false, including inactive
            // children picked up by the true argument.
            _effects.RemoveAll(e => !IsParent(e.gameObject));
            _effectsInited = true;
        }
        protected bool CheckState(GUIFormState correctStates) {
            // Passes when the current state is among the allowed flags; otherwise logs each
            // allowed state and the caller aborts.
            if(correctStates.IsFlag(_state)) {
                return true;
            }
            var stateString = Enum.GetValues(typeof(GUIFormState)).Cast<GUIFormState>().Where(s => correctStates.IsFlag(s)).PrintAll();
            Debug.LogError(string.Format("GUIObject {0} has state {1}, require {2}", name, _state, stateString));
            return false;
        }
        protected virtual void OnStateChanged() {
        }
        protected virtual ShowOptions GetDefaultCloseOptions() {
            return ShowOptions.None;
        }
        public abstract void CloseWithOptions(ShowOptions options);

        public void Close() {
            CloseWithOptions(GetDefaultCloseOptions());
        }
        #region Show/Hide Effects

        public Coroutine ShowEffects() {
            if(!PreShowEffects()) {
                return null;
            }
            if(_effects.Count == 0) {
                PostShowEffects();
                return null;
            }
            // Calling Show on each effect starts its run immediately; disabled or instant effects
            // contribute null entries.
            var routines = _effects.Select(e => e.Show()).ToArray();
            if(routines.Length == 0) {
                PostShowEffects();
                return null;
            }
            // The runs are wrapped in one coroutine, and PostShowEffects is handed to
            // WaitCoroutine with it.
            var coroutine = StartCoroutine(routines.ToIEnumerator());
            return MonoBehaviourUtils.WaitCoroutine(this, coroutine, PostShowEffects);
        }
        public void ShowEffectsImmediate() {
            if(!PreShowEffects()) {
                return;
            }
            _effects.ForEach(e => {
                e.ShowImmediate();
            });
            PostShowEffects();
        }
        private bool PreShowEffects() {
            // Showing is allowed only from Hided or Hiding, so a hide in progress can be reversed.
            if(!CheckState(GUIFormState.Hided | GUIFormState.Hiding)) {
                return false;
            }
            InitEffects();
            state = GUIFormState.Showing;
            return true;
        }
        private void PostShowEffects() {
            state = GUIFormState.Showed;
        }

        public Coroutine HideEffects() {
            if(!PreHideEffects()) {
                return null;
            }
            if(_effects.Count == 0) {
                PostHideEffects();
                return null;
            }
            var routines = _effects.Select(e => e.Hide()).ToArray();
            if(routines.Length == 0) {
                PostHideEffects();
                return null;
            }
            var coroutine = StartCoroutine(routines.ToIEnumerator());
            return MonoBehaviourUtils.WaitCoroutine(this, coroutine, PostHideEffects);
        }
        public void HideEffectsImmediate() {
            if(!PreHideEffects()) {
                return;
            }
            _effects.ForEach(e => {
                e.HideImmediate();
            });
            PostHideEffects();
        }

        private bool PreHideEffects() {
            // Hiding is allowed only from Showed or Showing.
            if(!CheckState(GUIFormState.Showed | GUIFormState.Showing)) {
                return false;
            }
            InitEffects();
            state = GUIFormState.Hiding;
            return true;
        }
        private void PostHideEffects() {
            state = GUIFormState.Hided;
        }
        #endregion

        #region Views extension
        public void ShowViews() {
            SendMessageToViews(v => v.Show());
        }
        public void HideViews() {
            SendMessageToViews(v => v.Hide());
        }
        public void SetViewsParams(object[] args) {
            // A null or empty argument array is not sent to the views.
            if(args != null && args.Length > 0) {
                SendMessageToViews(v => {
                    v.OnParams(args);
                });
            }
        }

        public void LoadViewsData(Hash data) {
            SendMessageToViews(v => v.OnLoadData(GetViewData(v, data)));
        }
        public void SaveViewsData(Hash data) {
            SendMessageToViews(v => v.OnSaveData(GetViewData(v, data)));
        }
        /// <summary>
        /// Each view gets a child hash keyed by its data code, created inside data when absent, so
        /// loading and saving share the same slot.
        /// </summary>
        private static Hash GetViewData(GUIView view, Hash data) {
            return data.GetChildOrCreate<Hash>(view.GetDataCode());
        }
        #endregion
    }
}
