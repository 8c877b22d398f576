// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioListener, Animator, AnimatorStateInfo, AvatarIKGoal/Hint, Animation, AnimationState):
// plain data holders. AudioSource plays by the clock (isPlaying until the clip length passes); Animator keeps its parameters
// (IK targets are dropped); Animation keeps one state per clip. Nothing is heard or animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool _playing;
		float _startTime;
		float _offset;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		/// <summary>
		/// This value is only stored in this stub: playback starts only from Play, unlike Unity,
		/// which starts playing on Awake when the flag is set.
		/// </summary>
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		float clipLength => clip != null ? clip.length : 0f;
		float elapsed => _offset + (Time.time - _startTime) * Math.Abs(pitch);

		public bool isPlaying => _playing && clip != null && (loop || elapsed < clipLength);

		public float time
		{
			get
			{
				if (!isPlaying) return _playing ? 0f : _offset;
				float len = clipLength;
				return loop && len > 0f ? elapsed % len : elapsed;
			}
			set { _offset = Math.Max(0f, value); _startTime = Time.time; }
		}

		public void Play() { if (clip == null) return; _playing = true; _startTime = Time.time; _offset = 0f; }
		public void Stop() { _playing = false; _offset = 0f; }
		public void Pause() { if (!isPlaying) return; _offset = time; _playing = false; }
		/// <summary>
		/// Both overloads do nothing in this stub: no clip is played or timed, and time and
		/// isPlaying are left unchanged.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}

	public enum AvatarIKHint
	{
		LeftKnee = 0,
		RightKnee = 1,
		LeftElbow = 2,
		RightElbow = 3
	}

	public struct AnimatorStateInfo
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		readonly HashSet<int> _triggers = new HashSet<int>();

		public Vector3 bodyPosition { get; set; }
		public Quaternion bodyRotation { get; set; } = Quaternion.identity;

		/// <summary>
		/// This is private in this stub, unlike Unity's public Animator.StringToHash. It uses
		/// string.GetHashCode, so int ids must come from this same hash; Unity's hash values do not
		/// match.
		/// </summary>
		static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
		public void SetFloat(int id, float value) { _floats[id] = value; }
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => _floats.TryGetValue(id, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) { _ints[id] = value; }
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => _ints.TryGetValue(id, out int v) ? v : 0;
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value) { _bools[id] = value; }
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => _bools.TryGetValue(id, out bool v) && v;
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		/// <summary>
		/// A trigger stays set in this stub: no state machine consumes it, unlike Unity, where a
		/// transition resets it.
		/// </summary>
		public void SetTrigger(int id) { _triggers.Add(id); }

		// Inverse kinematics needs a skeleton to solve: the targets are accepted and dropped.
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { }
		public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }

		/// <summary>
		/// This does nothing in this stub, unlike Unity, where it advances the animator's state by
		/// deltaTime.
		/// </summary>
		public void Update(float deltaTime) { }
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		AnimationClip _clip;

		public AnimationClip clip { get => _clip; set => _clip = value; }
		public bool isPlaying => _states.Exists(s => s.enabled);

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = _states.Find(x => x.name == name);
				if (s == null && _clip != null && _clip.name == name) s = AddState(_clip, name);
				return s;
			}
		}

		AnimationState AddState(AnimationClip clip, string name)
		{
			var s = new AnimationState { clip = clip, name = name };
			_states.Add(s);
			return s;
		}

		public bool Play() => _clip != null && Play(_clip.name);
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in _states) if (o != s) { o.enabled = false; o.weight = 0f; }
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		/// <summary>
		/// This does nothing in this stub, unlike Unity, which applies the current pose of the
		/// playing states.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() => _states.GetEnumerator();
	}
}
