/*
 * Runs one coroutine at a time by wrapping it in a routine that holds a flag while it runs, and
 * lets other coroutines yield on this object until the flag clears.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix
{
    public class CoroutineSingleton : CustomYieldInstruction
    {
        bool _started;

        public CoroutineSingleton() { }

        public bool started
        {
            get { return _started; }
        }

        public override bool keepWaiting
        {
            // Waiting before Start is called, or after the routine ends, does not block.
            get { return started; }
        }

        public void Start(MonoBehaviour context, IEnumerator routine)
        {
            // A call made while a routine is running is ignored, not queued.
            if (!_started)
            {
                context.StartCoroutine(C_Start(context, routine));
            }
        }

        IEnumerator C_Start(MonoBehaviour context, IEnumerator routine)
        {
            _started = true;
            yield return context.StartCoroutine(routine);
            _started = false;
        }
    }
}
