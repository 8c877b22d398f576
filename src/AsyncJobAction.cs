/*
 * Wraps a callback-style operation as an AsyncJob<T>. StartJob hands the action a completion
 * callback, and done and result stay false and default until the action calls it.
 */
using UnityEngine;
using System;

namespace Vellatix
{
    public class AsyncJobAction<T> : AsyncJob<T>
    {
        public readonly Action<Action<T>> action;

        private bool _done;
        private T _result;

        public AsyncJobAction(Action<Action<T>> action)
        {
            this.action = action;
        }

        public override bool done { get { return _done; } }

        public override T result { get { return _result; } }

        public override bool StartJob()
        {
            // The callback may run during this call or later. Each StartJob call runs the action
            // again.
            action(r =>
            {
                _done = true;
                _result = r;
            });
            return true;
        }
    }
}
