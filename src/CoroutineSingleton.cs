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
        MonoBehaviour _restartContext;
        Coroutine _restartWrapper;
        Coroutine _restartRoutine;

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

        /// <summary>
        /// Stops the routine that an earlier Restart began, if it still runs, and starts this one.
        /// </summary>
        public void Restart(MonoBehaviour context, IEnumerator routine)
        {
            if (_restartContext != null)
            {
                if (_restartRoutine != null)
                    _restartContext.StopCoroutine(_restartRoutine);
                if (_restartWrapper != null)
                    _restartContext.StopCoroutine(_restartWrapper);
            }

            _started = false;
            _restartContext = context;
            _restartRoutine = null;
            _restartWrapper = context.StartCoroutine(C_Restart(context, routine));
        }

        IEnumerator C_Restart(MonoBehaviour context, IEnumerator routine)
        {
            _started = true;
            _restartRoutine = context.StartCoroutine(routine);
            yield return _restartRoutine;
            _started = false;
        }

        IEnumerator C_Start(MonoBehaviour context, IEnumerator routine)
        {
            _started = true;
            yield return context.StartCoroutine(routine);
            _started = false;
        }
    }
}
