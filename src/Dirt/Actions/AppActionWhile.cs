/*
 * Base for actions that poll the subclass's wait property each frame and end once it reads false.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public abstract class AppActionWhile : AppActionCoroutine
	{
		protected abstract bool wait
		{
			get;
		}

		protected override IEnumerator C_Action()
		{
			while (wait)
			{
				yield return 0;
			}
			yield break;
		}
	}
}
