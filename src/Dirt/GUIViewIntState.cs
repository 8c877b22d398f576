/*
 * Holds an integer state between minValue and maxValue and refreshes the view on every assignment.
 * The step methods stop at the bounds unless loop wraps them.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewIntState : GUIView
	{
		public int minValue = 0;
		public int maxValue = 1;
		public int defaultValue = 0;
		public bool loop = false;

		private int _currentValue;
		public int currentValue 
		{ 
			get { return _currentValue; }
			// Direct assignment is not clamped to the bounds.
			set 
			{ 
				_currentValue = value;
				OnBehaviourUpdated();
			}
		}

		public bool canIncrease { get { return currentValue < maxValue; } }
		public bool canDecrease { get { return currentValue > minValue; } }
		
		public void ResetValue() { currentValue = defaultValue; }
		public void ToMinValue() { currentValue = minValue; }
		public void ToMaxValue() { currentValue = maxValue; }

		/// <summary>
		/// With min 0, max 2 and loop on, increasing from 2 goes to 0. With loop off it stays at 2.
		/// </summary>
		public void IncreaseValue()
		{
			if(canIncrease)
			{
				currentValue++;
			}
			else if(loop)
			{
				ToMinValue();
			}
		}
		public void DecreaseValue()
		{
			if(canDecrease)
			{
				currentValue--;
			}
			else if(loop)
			{
				ToMaxValue();
			}
		}
		
	}
}
