/*
 * Plays looping background music with a crossfade between two AudioSource layers. ChangeMusic
 * swaps the layers and starts the new clip on the current one. It then runs C_DisablePrevAudio,
 * which fades the previous layer to silence and the current one to its target over
 * changeVolumeTime seconds. The static mute flag reuses the same fade to drop or restore the
 * current layer.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Vellatix;

public class Music : MonoBehaviour
{
	public static float changeVolumeTime = 1f;
	private static bool _mute;

	private static Music _instance;
	private AudioSource _currentAudio;
	private AudioSource _prevAudio;
	private string _currentTag;
	private float _volume;

	public static bool mute
	{
		get { return _mute; }
		set
		{
			if (mute != value)
			{
				_mute = value;
				instance.UpdateMusicVolume(value);
			}
		}
	}

	public static float volume
	{
		get { return _mute == false ? 1f : 0f; }
	}

	public static Music instance
	{
		get
		{
			// Creating the GameObject runs Awake at once, which passes _instance by ref to
			// CheckGlobalInstance; the getter returns whatever that call leaves in the field.
			if (_instance == null)
			{
				new GameObject("Music", typeof (Music));
			}

			return _instance;
		}
	}

	public static void ChangeMusic(AudioClip clip)
	{
		instance.ChangeCurrentClip(clip, null, 1f);
	}

	public static void ChangeMusic(AudioClip clip, string musicTag, float volume)
	{
		instance.ChangeCurrentClip(clip, musicTag, volume);
	}

	protected void Awake()
	{
		if (MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance) == false)
		{
			return;
		}

		useGUILayout = false;

		InitLayer(ref _currentAudio);
		InitLayer(ref _prevAudio);
	}

	private void InitLayer(ref AudioSource audioSource)
	{
		if (audioSource == null)
		{
			audioSource = new GameObject("Audio").AddComponent<AudioSource>();
		}

		audioSource.loop = true;
		audioSource.playOnAwake = false;
		audioSource.transform.parent = transform;
		audioSource.volume = 0f;
	}

	private void ChangeCurrentClip(AudioClip clip, string musicTag, float volume)
	{
		if (_currentAudio.clip == clip)
		{
			return;
		}

		// A non-empty tag equal to the current one keeps the playing track even when the clip
		// differs, while a null or empty tag never blocks a change.
		if (string.IsNullOrEmpty(_currentTag) == false && _currentTag == musicTag)
		{
			return;
		}

		_currentTag = musicTag;
		_volume = volume;

		CommonUtils.Swap(ref _currentAudio, ref _prevAudio);

		_currentAudio.clip = clip;
		if (_currentAudio.clip != null)
		{
			_currentAudio.Play();
		}

		UpdateMusicVolume(_mute);
	}

	private void UpdateMusicVolume(bool mute)
	{
		// When unmuted, the current layer rises from 0 to the smaller of the requested volume and
		// the static volume, so 0.6 and 1 give 0.6. When muted, it falls from its present level to
		// 0.
		var data = new ChangeData
		{
			prevStart = _prevAudio.volume,
			prevFinish = 0f,
			currentStart = mute == false ? 0f : _currentAudio.volume,
			currentFinish = mute == false ? Mathf.Min(_volume, volume) : 0f,
		};

		instance.RestartCoroutine(C_DisablePrevAudio, data);
	}

	private IEnumerator C_DisablePrevAudio(ChangeData data)
	{
		// Real time keeps the fade running when Time.timeScale is 0. The final values are set
		// after the loop because the last frame's percent may fall short of 1.
		var startTime = Time.realtimeSinceStartup;
		var endTime = startTime + changeVolumeTime;
		while (Time.realtimeSinceStartup < endTime)
		{
			var percent = Mathf.InverseLerp(startTime, endTime, Time.realtimeSinceStartup);
			_prevAudio.volume = Mathf.Lerp(data.prevStart, data.prevFinish, percent);
			_currentAudio.volume = Mathf.Lerp(data.currentStart, data.currentFinish, percent);
			yield return 0;
		}

		_prevAudio.volume = data.prevFinish;
		if (_prevAudio.isPlaying)
		{
			_prevAudio.Stop();
		}

		_currentAudio.volume = data.currentFinish;
	}

	private class ChangeData
	{
		public float prevStart;
		public float prevFinish;
		public float currentStart;
		public float currentFinish;
	}
}
