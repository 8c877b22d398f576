/*
 * Drives coroutines and asset requests through EngineLoop frames. An AsyncJobCoroutine is waited
 * on by a second coroutine through its yield instruction, and a DB asset request starts only once
 * and is done after one frame.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Vellatix.Tests
{
	public class CoreAsyncJobTests : CoreTestBase
	{
		[Fact]
		public void JobAndCoroutineWaitingForItFinishThroughFrames()
		{
			var context = new GameObject("Jobs").AddComponent<CoreTestBehaviour>();
			int steps = 0;
			bool waited = false;

			IEnumerator Work()
			{
				for (int i = 0; i < 3; i++)
				{
					steps++;
					yield return null;
				}
				yield return new WaitForSeconds(0.1f);
			}

			var job = new AsyncJobCoroutine(context, Work());

			IEnumerator Wait()
			{
				yield return job.AsYieldInstruction();
				waited = true;
			}

			context.StartCoroutine(Wait());
			Assert.True(job.started);
			Assert.False(job.done);

			Assert.True(EngineLoop.RunUntil(() => waited, 5f));
			Assert.True(job.done);
			Assert.Equal(3, steps);
			// The job ends with WaitForSeconds(0.1f), so engine time must reach 0.1 before the
			// waiter is released.
			Assert.True(Time.time >= 0.1f);
		}

		[Fact]
		public void AssetRequestIsDoneAfterAFrameAndJobStartsOnce()
		{
			Restart(coreAssets);
			var request = DB.GetItem("Feature").LoadRequest<GameObject>("Prefab", false);

			Assert.True(request.Start());
			// A second Start returns false because the request is already running.
			Assert.False(request.Start());
			Assert.False(request.done);
			EngineLoop.RunFrame();
			Assert.True(request.done);
			Assert.Equal("Feature@Prefab", request.result.name);
		}
	}
}
