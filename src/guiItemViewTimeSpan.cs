/*
 * Reads a TimeSpan from the bound item on each item update and exposes its parts.
 */
using UnityEngine;
using System;

namespace Vellatix
{
	public class GUIItemViewTimeSpan : GUIItemView
    {
        private TimeSpan _timeSpan;
        
		public TimeSpan time { get { return _timeSpan; } }

        /// <summary>
        /// Component values wrap within their unit, while total values are truncated to int. For
        /// example, 90 minutes gives minutes 30, hours 1 and totalMinutes 90.
        /// </summary>
        public int seconds { get { return time.Seconds; } }
        public int totalSeconds { get { return (int)time.TotalSeconds; } }
        public int minutes { get { return time.Minutes; } }
        public int totalMinutes { get { return (int)time.TotalMinutes; } }
        public int totalHours { get { return (int)time.TotalHours; } }
        public int hours { get { return time.Hours; } }
        public int days { get { return time.Days; } }

        protected override void OnUpdateItem()
        {
            _timeSpan = GetItem<TimeSpan>();
        }


    }
}
