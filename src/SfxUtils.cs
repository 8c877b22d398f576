/*
 * Plays one-off clips, mostly on temporary GameObjects destroyed after the clip's length. Each
 * gets SfxMute attached so later mute changes apply.
 */
using UnityEngine;
using Vellatix;

public static class SfxUtils
{
	public static void PlayRandomClip(this AudioSource audio, AudioClip[] clips)
	{
		if (Sfx.mute || clips.Any() == false)
		{
			return;
		}

		// Stopping first lets the new random clip replace whatever the source was playing.
		audio.Stop();

		var clip = clips.RandomItem();
		audio.clip = clip;
		audio.Play();
	}

	/// <summary>
	/// This overload does not check Sfx.mute itself; the two-argument overload does. Destroy is
	/// delayed by clip.length multiplied by Time.timeScale.
	/// </summary>
	public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
	{
		var obj = new GameObject("One shot audio");
		obj.transform.position = position;

		var source = (AudioSource) obj.AddComponent(typeof (AudioSource));
		source.clip = clip;
		source.volume = volume;
		source.Play();

		var duration = clip.length*Time.timeScale;
		Object.Destroy(obj, duration);

		obj.AddComponent<SfxMute>();

		return source;
	}

	public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point)
	{
		PlayClipAtPoint(clips.RandomItem(), point);
	}

	public static void PlayRandomClip(AudioClip[] clips)
	{
		PlayClipAtPoint(clips.RandomItem(), Vector3.zero);
	}

	public static void Play(AudioClip clip)
	{
		PlayClipAtPoint(clip, Vector3.zero);
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
	{
		if (Sfx.mute == true)
		{
			return;
		}

		if (clip != false)
		{
			PlayClipAtPoint(clip, point, 1f);
		}
	}
}
