/*
 * Mirrors Sfx.mute onto the sibling AudioSource. It subscribes while enabled and refreshes at
 * once, so a change made while disabled is picked up on re-enable.
 */
using UnityEngine;
using Object = UnityEngine.Object;

[RequireComponent(typeof (AudioSource))]
public class SfxMute : MonoBehaviour
{
	private AudioSource _audioSource;

	private void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		Sfx.changed += RefreshSettings;
		RefreshSettings();
	}

	private void OnDisable()
	{
		Sfx.changed -= RefreshSettings;
	}

	public void RefreshSettings()
	{
		_audioSource.mute = Sfx.mute;
	}
}
