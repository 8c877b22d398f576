/*
 * Measures the average frame rate over testTime seconds and switches shadows off when it falls
 * below minFps. The test runs only while shadows are on and either no test has finished yet or
 * force is set.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class QualityTester : MonoBehaviour
	{
		#region Editor fields

		public SettingInfo testSettings;
		public SettingInfo shadowsSettings;

		public float testTime = 5.0f;

		public float minFps = 40.0f;

		#endregion

		public void StartTest( bool force )
		{
			bool useShadows = shadowsSettings.boolean;

			if( useShadows )
			{
				if( !testSettings.boolean || force )
				{
					Debug.Log( "Start quality test" );

					MonoBehaviourUtils.RestartCoroutine( this, C_StartTest );
				}
			}
		}

		IEnumerator C_StartTest()
		{
			float avgFps = 0.0f;
			int frames = 0;

			float endTime = Time.time + testTime;

			while( Time.time < endTime )
			{
				float deltaTime = Time.deltaTime;

				// Frames with zero deltaTime are skipped, which keeps 1 / deltaTime finite.
				if( deltaTime > 0.0f )
				{
					frames++;

					float fps = 1.0f / deltaTime;

					// Incremental mean: with 60 fps and then 30 fps, avg goes to 60, then 60 + (30
					// - 60) / 2 = 45.
					avgFps += ( fps - avgFps ) / frames;
				}

				yield return null;
			}

			Debug.Log( "Tester avg fps: " + avgFps );

			shadowsSettings.boolean = avgFps >= minFps;

			// Records a finished test, so later unforced calls skip it.
			testSettings.boolean = true;
		}
	}
}
