/*
 * Shows the configured frame on Start unless it is already on the frame stack; with checking set,
 * it also restores the scene's start frame after a scene becomes ready if that frame is neither
 * shown nor stacked.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIStartFrame : MonoBehaviour
	{
		public GUIFrameInfo frameInfo;
		
		public bool checking;
		
		public bool immediate = true;
		
		void Start()
		{
			GUIFrames frames = GUIFrames.instance;
		
			if (frameInfo != null && !frames.ContainsInStack(frameInfo))
			{
				frames.Show(frameInfo, immediate? ShowOptions.ForceImmediate : ShowOptions.None);
			}
		}
		
		void OnEnable()
		{
			// Subscribing in OnEnable and unsubscribing in OnDisable stops callbacks to a disabled
			// or destroyed component.
			Scenes.SceneReady += OnSceneReady;
		}
		
		void OnDisable()
		{
			Scenes.SceneReady -= OnSceneReady;
		}
		
		void OnSceneReady()
		{
			if (!checking)
			{
				return;
			}
			
			// Uses whichever GUIStartFrame FindObjectOfType returns, which may not be this one.
			GUIStartFrame component = FindObjectOfType<GUIStartFrame>();
			
			if (component == null)
			{
				return;
			}

			GUIFrameInfo frame = component.frameInfo;
			GUIFrames frames = GUIFrames.instance;
			
			if (frames.IsShowed(frame) || frames.ContainsInStack(frame))
			{
				return;
			}

			Debug.LogError("Restrore start frame");

			// The stack is cleared first, so the restored frame is shown from an empty stack.
			frames.ClearStack();
			frames.Show(frame, ShowOptions.ForceImmediate);
		}
	}
}
