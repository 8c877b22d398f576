/*
 * On click, plays the assigned clip at the set volume and pitch unless Sfx is muted. When no clip
 * is assigned, it uses GUIGame's default button click.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIButtonPlaySound : MonoBehaviour
	{
		[Header("Default is GUIGame.defaultButtonClick")]
		public AudioClip audioClip;

		[Range(0, 1)]
		public float volume = 1;

		[Range(0, 2)]
		public float pitch = 1;

		private void OnClick()
		{
			if (Sfx.mute)
				return;

			var clip = audioClip != null ? audioClip : AppModules.GetInstance<GUIGame>().defaultButtonClick;
			NGUITools.PlaySound(clip, volume, pitch);
		}
	}
}
