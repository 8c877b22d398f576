/*
 * Animator state behaviour that writes a random integer to the named parameter when the state or
 * state machine is entered. Integer Random.Range excludes max, so min 0 and max 3 gives 0, 1 or 2.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class AnimationRandomInteger : StateMachineBehaviour
    {
        public int min;

        public int max;

        public string name = "IdleIndex";

        public int randomValue
        {
            get { return UnityEngine.Random.Range(min, max); }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetInteger(name, randomValue);
        }

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            animator.SetInteger(name, randomValue);
        }
    }
}
