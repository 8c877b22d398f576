/*
 * Starts one randomly chosen clip from musicList through Music.ChangeMusic, either from Start when
 * autoStart is set or on a Play call.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Vellatix;

public class MusicStart : MonoBehaviour
{
	public bool autoStart;
	public AudioClip[] musicList;
	public string musicTag;
	public float volume;

	private void Start()
	{
		if (autoStart)
		{
			Play();
		}
	}

	public void Play()
	{
		Music.ChangeMusic(musicList.RandomItem(), musicTag, volume);
	}
}
