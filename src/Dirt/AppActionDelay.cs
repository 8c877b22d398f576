/*
 * Action whose executing flag stays true for delay seconds after starting, or until the end of the
 * current frame when delay is zero or negative.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class AppActionDelay : AppAction
    {
        public float delay = 0f;

        private bool _executed = false;

        public override bool executing
        {
            get { return _executed; }
        }

        protected override void OnStartAction()
        {
            this.RestartCoroutine(C_Execute);
        }

        private IEnumerator C_Execute()
        {
            _executed = true;
            // A delay of 0 still waits for the end of a frame, so anything polling executing sees
            // true at least once.
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
            _executed = false;
        }
    }
}
