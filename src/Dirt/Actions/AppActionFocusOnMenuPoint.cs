/*
 * Moves the hangar camera to the first main menu point whose frameInfo matches this action's
 * frame. With no match it logs a warning and leaves the camera alone.
 */
namespace Vellatix.Dirt.Actions
{
	public class AppActionFocusOnMenuPoint : AppAction
	{
		[NotNullField]
		public GUIFrameInfo frameInfo;

		protected override void OnStartAction()
		{
			HangarMenu instance = HangarMenu.instance;
			HangarMenuPoint hangarMenuPoint = instance.mainMenuPoints.FirstOrDefault((HangarMenuPoint p) => p.frameInfo == frameInfo);
			if (hangarMenuPoint == null)
			{
				DebuggableUtils.LogWarningFormat(this, "No hangar point for frame {0}", new object[]
				{
					frameInfo
				});
				return;
			}
			hangarMenuPoint.UseCameraFocus();
		}
	}
}
