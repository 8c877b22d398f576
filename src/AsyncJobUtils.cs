/*
 * Coroutine helpers for async jobs: waiting on a job from a coroutine, and running a coroutine so
 * that nested routines run in place and yields on something already finished cost no frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	public static class AsyncJobUtils
	{
		private class AsyncJobYieldInstruction : CustomYieldInstruction
		{
			private readonly IAsyncJob _job;

			public AsyncJobYieldInstruction(IAsyncJob job)
			{
				_job = job;
			}

			public override bool keepWaiting
			{
				get { return !_job.done; }
			}
		}

		/// <summary>
		/// A yield instruction that waits until the job is done. With start (the default) the job
		/// is started first unless it already runs.
		/// </summary>
		public static CustomYieldInstruction AsYieldInstruction(this IAsyncJob job, bool start = true)
		{
			if (start && !job.started)
			{
				job.Start();
			}
			return new AsyncJobYieldInstruction(job);
		}

		/// <summary>
		/// Runs the routine and the routines it yields in place. A yield instruction that no longer
		/// waits is passed over in the same frame; anything else is yielded to the caller.
		/// </summary>
		public static IEnumerator C_SmartRoutine(IEnumerator routine)
		{
			var stack = new Stack<IEnumerator>();
			stack.Push(routine);
			while (stack.Count > 0)
			{
				var current = stack.Peek();
				if (!current.MoveNext())
				{
					stack.Pop();
					continue;
				}

				var value = current.Current;
				var instruction = value as CustomYieldInstruction;
				if (instruction != null)
				{
					if (instruction.keepWaiting)
					{
						yield return value;
					}
					continue;
				}

				var nested = value as IEnumerator;
				if (nested != null)
				{
					stack.Push(nested);
					continue;
				}

				yield return value;
			}
		}
	}
}
