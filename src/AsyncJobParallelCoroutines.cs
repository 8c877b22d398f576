/*
 * Starts all given coroutines on the context behaviour and reports done only after every one has
 * finished.
 */
using UnityEngine;

namespace Vellatix
{
	public class AsyncJobParallelCoroutines : AsyncJob
	{
		public readonly MonoBehaviour context;
		public readonly System.Collections.IEnumerator[] routines;

		private bool _done;
		
		public AsyncJobParallelCoroutines(MonoBehaviour context, params System.Collections.IEnumerator[] routines)
		{
			this.context = context;
			this.routines = routines;
		}

		public override bool done
		{
			get
			{
			 	return _done;
			}
		}

		public override bool StartJob()
		{
			context.StartCoroutine(C_Start());
			return true;
		}
		
		private System.Collections.IEnumerator C_Start()
		{
			// Every coroutine is started before any is awaited, so they run in parallel; waiting
			// on them in order still ends after the slowest.
			var coroutines = routines.SelectArray(i => context.StartCoroutine(i));			
			foreach (var coroutine in coroutines)
			{
				yield return coroutine;
			}
			_done = true;
		}
	}
}
