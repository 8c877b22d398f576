/*
 * Loads sceneInfo through the Scenes module and finishes when the yielded load does.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionLoadScene : AppActionCoroutine
	{
		public SceneInfo sceneInfo;

		protected override IEnumerator C_Action()
		{
			yield return Scenes.instance.LoadScene(this.sceneInfo);
		}
	}
}
