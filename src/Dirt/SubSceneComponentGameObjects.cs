/*
 * Switches an inspector-assigned list of game objects on or off with its SubScene.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SubSceneComponentGameObjects : SubSceneComponent
	{
		public GameObject[] gameObjects;

		protected override void SetActive(bool active)
		{
			gameObjects.ForEach(go => GameObjectUtils.ChangeActive(go, active));
		}
	}
}
