/*
 * Sets the active flag of every SubScene whose name equals sceneName. With no match nothing
 * happens; if several share the name, all of them change.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Actions
{
	public class AppActionChangeSubSceneActive : AppAction
	{
		public string sceneName;

		public bool sceneActive = true;

		protected override void OnStartAction()
		{
			IEnumerable<SubScene> scenes = from s in SubScene.scenes
			where s.name == sceneName
			select s;
			foreach (SubScene scene in scenes)
			{
				scene.SetActive(sceneActive);
			}
		}
	}
}
