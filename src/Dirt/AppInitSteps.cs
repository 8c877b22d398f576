/*
 * Records named startup milestones with real-time timestamps, logs each one, and draws them in an
 * on-screen list.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt {

public class AppInitSteps : MonoBehaviour {

	public class TimeStep {
		public readonly string name;
		public readonly float time;
		public readonly string title;
		public readonly float deltaTime;

		/// <summary>
		/// deltaTime is measured from the previous step. The first step is measured from 0, so its
		/// delta equals its time.
		/// </summary>
		public TimeStep(string name, float lastStepAt)
		{
			this.name = name;
			time = Time.realtimeSinceStartup;
			deltaTime = time-lastStepAt;
			title = string.Format("{0} on: {1:0.000} s ({2:0.000} s)", name, time, deltaTime);
		}
	}

	/// <summary>
	/// Static, so AddTimeStep works before any instance exists.
	/// </summary>
	static List<TimeStep> _timeSteps = new List<TimeStep>();

	public static void AddTimeStep(string name)
	{
		var lastTime = _timeSteps.Any() ? _timeSteps.Last().time : 0;
		var step = new TimeStep(name, lastTime);
		_timeSteps.Add(step);
		UnityDebugUtils.SeparateLog(LogType.Log, step.title);
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The box grows by 30 pixels per row plus padding; three steps give (1+3)*30+10 = 130. Row
	/// zero shows the current time and each step fills a row below it.
	/// </summary>
	void OnGUI()
	{
		var height = (1+_timeSteps.Count)*30+10;
		GUI.Box(new Rect(0f, 0f, 510, height), string.Empty);
		GUI.Label(new Rect(10f, 10f, 500, 30f), Time.realtimeSinceStartup.ToString("0.00"));
		for (int i = 0; i < _timeSteps.Count; ++i) {
			var step = _timeSteps[i];
			GUI.Label(new Rect(10f, 10f+(i+1)*30, 500, 30f), step.title);
		}
	}

}

}
