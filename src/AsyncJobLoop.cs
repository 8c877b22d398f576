/*
 * An async job that runs a coroutine loop: stepped by the context's coroutines, or, when
 * immediate, run to its end at once when the job starts. The result is the last value the loop
 * yielded that is a T.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix
{
	public class AsyncJobLoop<T> : AsyncJob<T>
	{
		public readonly MonoBehaviour context;
		public readonly IEnumerator routine;
		public readonly bool immediate;

		private bool _done;
		private T _result;

		public AsyncJobLoop(MonoBehaviour context, IEnumerator routine, bool immediate)
		{
			this.context = context;
			this.routine = routine;
			this.immediate = immediate;
		}

		public override bool done { get { return _done; } }

		public override T result { get { return _result; } }

		public override bool StartJob()
		{
			if (immediate)
			{
				// Every step runs now; frame waits inside the loop are passed over.
				var loop = AsyncJobUtils.C_SmartRoutine(routine);
				while (loop.MoveNext())
				{
					Store(loop.Current);
				}
				_done = true;
			}
			else
			{
				context.StartCoroutine(C_Loop());
			}
			return true;
		}

		private IEnumerator C_Loop()
		{
			while (routine.MoveNext())
			{
				Store(routine.Current);
				yield return routine.Current;
			}
			_done = true;
		}

		private void Store(object value)
		{
			if (value is T)
			{
				_result = (T) value;
			}
		}
	}
}
