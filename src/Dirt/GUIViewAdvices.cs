/*
 * Cycles through localized advice texts while shown. Each key is built from _keyFormat and an
 * index below _count, and the text switches every _delay seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewAdvices : GUIView 
	{
		[SerializeField]
		private string _keyFormat;

		[SerializeField]
		private int _count = 1;
		[SerializeField]
		private float _delay = 3f;

		private string _currentAdviceKey;

		public string currentAdvice { get { return DBText.Localize(_currentAdviceKey); } }


		protected override void OnShow()
		{
			_currentAdviceKey = String.Empty;

			if(_count <= 0)
			{
				Debug.LogError("No advices");
				return;
			}

			this.RestartCoroutine(C_UpdateText);
		}

		private IEnumerator C_UpdateText()
		{
			// Indices come from a shuffled queue, and a new shuffle starts when it empties, so
			// each index appears once per round. With _count 3, the indices 0 to 2 come out in
			// random order.
			var keys = ArrayUtils.Range(_count).ToRandomQueue();

			while(true)
			{
				if(keys.Count == 0)
				{
					keys = ArrayUtils.Range(_count).ToRandomQueue();
				}
				
				_currentAdviceKey = String.Format(_keyFormat, keys.Dequeue());
				OnBehaviourUpdated();
				
				// Real time is used, so the interval ignores Time.timeScale.
				float endTime = Time.realtimeSinceStartup + _delay;
				while(Time.realtimeSinceStartup < endTime) yield return 0;

            }
        }
	}
}
