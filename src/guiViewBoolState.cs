/*
 * Holds an optional bool state that falls back to defaultState until it is set. Each assignment
 * refreshes the view and raises activated or deactivated.
 */
using UnityEngine;
using System;

namespace Vellatix
{
	public class GUIViewBoolState : GUIView
	{
        public bool defaultState = false;
        
        public event Action activated;
        public event Action deactivated;

        private bool? _curentState = null;


        public bool hasState { get { return _curentState != null; } }
        public bool state
        {
            get
            {
                return _curentState == null ? defaultState : _curentState.Value;
            }
            set
            {
                _curentState = value;
                OnBehaviourUpdated();
                // The events fire on every assignment, even when the value is unchanged.
                if (value) activated.SafeInvoke();
                else deactivated.SafeInvoke();
            }
        }


        /// <summary>
        /// Returns to the default without raising either event.
        /// </summary>
        public void Clear()
        {
            _curentState = null;
            OnBehaviourUpdated();
        }
        public void Inverse()
        {
            // Toggles from the effective state, so with no state set and a default of false it
            // sets true.
            state = !state;
        }
        public void Activate()
        {
            state = true;
        }
        public void Deacivate()
        {
            state = false;
        }

    }
}
