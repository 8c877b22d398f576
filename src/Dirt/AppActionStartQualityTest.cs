/*
 * Starts the QualityTester's frame-rate test; force reruns it even after a finished test.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppActionStartQualityTest : AppAction
	{
		public bool force;

		protected override void OnStartAction()
		{
			AppModules.GetInstance< QualityTester >().StartTest( force );
		}
	}
}
