/*
 * Plays positioned sound effects from a queue of at most 20 AudioSources, reusing the oldest
 * source once the pool is full. A clip repeated within MinDelay seconds is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Vellatix;

public class SfxQueue : MonoBehaviour
{
	private const float MinDelay = 0.10f;

	private static SfxQueue _instance;

	public static SfxQueue instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed component as false, so a destroyed
			// instance is recreated.
			if (_instance == false)
			{
				var obj = new GameObject("SfxQueue");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<SfxQueue>();
			}

			return _instance;
		}
	}

	private int _size = 20;
	private Dictionary<AudioClip, float> _info = new Dictionary<AudioClip, float>();
	private Queue<AudioSource> _sources = new Queue<AudioSource>();

	public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point)
	{
		if (Sfx.mute == false && clips != null)
		{
			instance.Play(clips.RandomItem(), point);
		}
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
	{
		instance.Play(clip, point);
	}

	private bool CanPlay(AudioClip clip)
	{
		if (clip == false)
		{
			return false;
		}

		float lastPlayTime;
		// Throttles each clip separately: a clip played at Time.time 5.0 is refused until 5.1.
		if (_info.TryGetValue(clip, out lastPlayTime) && (lastPlayTime + MinDelay) > Time.time)
		{
			return false;
		}

		return true;
	}

	public void Play(AudioClip clip, Vector3 point)
	{
		if (Sfx.mute == true || CanPlay(clip) == false)
		{
			return;
		}

		_info[clip] = Time.time;

		AudioSource source;
		// A full pool reuses the oldest source even if it is still playing, which cuts that sound
		// off.
		if (_sources.Count >= _size)
		{
			source = _sources.Dequeue();
		}
		else
		{
			var obj = new GameObject("AudioSource");
			obj.transform.parent = transform;

			source = obj.AddComponent<AudioSource>();
			source.spatialBlend = 0.8f;
			source.maxDistance = 1500f;

			obj.AddComponent<SfxMute>();
		}

		source.playOnAwake = false;
		source.transform.position = point;
		source.clip = clip;
		source.Play();

		_sources.Enqueue(source);
	}
}
