/*
 * Base class for actions whose work is a coroutine. C_Execute raises the executing flag, steps the
 * subclass's C_Action by hand and passes each yielded value on to Unity, then clears the flag at
 * the end.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
    public abstract class AppActionCoroutine : AppAction
    {
        private bool _executing = false;

        public override bool executing
        {
            get { return _executing; }
        }

        protected override void OnStartAction()
        {
            // A second start stops the run still in progress, so only one C_Action runs at a time.
            StopAllCoroutines();
            StartCoroutine(C_Execute());
        }

        protected IEnumerator C_Execute()
        {
            _executing = true;
            IEnumerator action = C_Action();
            while (action.MoveNext())
            {
                yield return action.Current;
            }
            DebuggableUtils.LogFormat(this, "End action {0}/{1}", new object[] { info.name, path });
            _executing = false;
        }

        protected abstract IEnumerator C_Action();
    }
}
