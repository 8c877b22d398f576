/*
 * Scene settings for game scenes; a loading popup must be assigned.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameSceneInfo : SceneInfo
	{
		[NotNullField]
		public GUIPopupInfo loadingPopup;
	}
}
