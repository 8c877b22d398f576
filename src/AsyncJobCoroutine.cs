/*
 * Runs a Unity coroutine as an AsyncJob on the given MonoBehaviour. A wrapper coroutine waits for
 * the routine to finish and then sets done.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix
{
    public class AsyncJobCoroutine : AsyncJob
    {
        public readonly MonoBehaviour context;
        public readonly IEnumerator routine;

        private bool _done;

        public AsyncJobCoroutine(MonoBehaviour context, IEnumerator routine)
        {
            this.context = context;
            this.routine = routine;
        }

        public override bool done { get { return _done; } }

        public override bool StartJob()
        {
            context.StartCoroutine(C_Start());

            return true;
        }

        private IEnumerator C_Start()
        {
            // If context is disabled or destroyed, Unity stops both coroutines and done stays
            // false.
            yield return context.StartCoroutine(routine);

            _done = true;
        }
    }
}
