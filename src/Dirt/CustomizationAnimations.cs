/*
 * Drives the customization character's Animator through triggers and remembers the last requested
 * state. Awake publishes the component through the static instance, so the last one to wake wins.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CustomizationAnimations : MonoBehaviour
    {
		public static CustomizationAnimations instance;

        public CustomAnimationStates current = CustomAnimationStates.Idle;

		Animator _controller;

        public enum CustomAnimationStates { Idle, Body, Legs, Hands, Head, IdleStand };

        void Awake()
        {
			instance = this;
			_controller = GetComponent<Animator>();
        }

        public void SetState(CustomAnimationStates _newState)
        {
			current = _newState;
			// The trigger name is the enum name, so Legs fires the trigger Legs; the Animator
			// needs a matching trigger for each value.
			_controller.SetTrigger(_newState.ToString());
        }

        public bool IsInState(CustomAnimationStates _state)
        {
            return current == _state;
        }

        public CustomAnimationStates GetState()
        {
            return current;
        }
    }
}
