/*
 * Turns a bound number of seconds into a TimeSpan and exposes its parts, totals and an
 * hours:minutes:seconds string for display. Each data pass re-reads the source and marks a change.
 * When _dynamic is set, ResetTime also starts C_Update, which waits half a second, re-reads the
 * source, announces the change itself and starts the next wait. The displayed time therefore
 * refreshes about twice a second even without a data change. The value is only re-read here, not
 * counted down, so the bound source must change for the time to move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Vellatix.Binding
{
	/// <summary>
	/// Data translator timer listner.
	/// </summary>
	public class DataTranslatorTimerListner : DataTranslator 
	{
        [PropertyDelegateSettings(typeof(IDataSource),typeof(float)), SerializeField]private PropertyDelegate _sourceProperty;
        /// <summary>
        /// Last reading of the source; every property below derives from it.
        /// </summary>
        TimeSpan _timeSpan;
        /// <summary>
        /// When true, the source is polled every half second through C_Update.
        /// </summary>
        [SerializeField]private bool _dynamic = true;


        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        public TimeSpan time
		{
			get { return _timeSpan;}
		}

		/// <summary>
		/// Gets the seconds.
		/// </summary>
		/// <value>The seconds.</value>
		public int seconds
		{
			// Seconds component only, 0 to 59 for positive spans; 125 seconds gives 5.
			get {return time.Seconds;}
		}

	    /// <summary>
	    /// Gets the total seconds.
	    /// </summary>
	    /// <value>The total seconds.</value>
		public int totalSeconds
		{
			// Whole total seconds, truncated toward zero, so 125.9 gives 125. hasSeconds is false
			// for zero or negative spans.
			get {return (int)time.TotalSeconds;}
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="Vellatix.Binding.DataTranslatorTimerListner"/> has seconds.
        /// </summary>
        /// <value><c>true</c> if has seconds; otherwise, <c>false</c>.</value>
        public bool hasSeconds
        {
            get {return totalSeconds > 0;}
        }

		/// <summary>
		/// Gets the minutes.
		/// </summary>
		/// <value>The minutes.</value>
		public int minutes
		{
			// Minutes component only: 3725 seconds (1 h 2 min 5 s) gives 2, while totalMinutes
			// gives 62.
			get {return time.Minutes;}
		}

	    /// <summary>
	    /// Gets the total minutes.
	    /// </summary>
	    /// <value>The total minutes.</value>
		public int totalMinutes
		{
			get {return (int)time.TotalMinutes;}
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="Vellatix.Binding.DataTranslatorTimerListner"/> has minitues.
        /// </summary>
        /// <value><c>true</c> if has minitues; otherwise, <c>false</c>.</value>
        public bool hasMinitues
        {
            get {return totalMinutes > 0;}
        }


	    /// <summary>
	    /// Gets the total hours.
	    /// </summary>
	    /// <value>The total hours.</value>
		public int totalHours
		{
			get {return (int)time.TotalHours;}
		}

		/// <summary>
		/// Gets the hour.
		/// </summary>
		/// <value>The hour.</value>
		public int hours
		{
			// Hours component, 0 to 23: 90061 seconds (1 day 1 h 1 min 1 s) gives 1, while
			// totalHours gives 25.
			get {return time.Hours;}
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="Vellatix.Binding.DataTranslatorTimerListner"/> has hours.
        /// </summary>
        /// <value><c>true</c> if has hours; otherwise, <c>false</c>.</value>
        public bool hasHours
        {
            get {return totalHours > 0;}
        }

		/// <summary>
		/// Gets the days.
		/// </summary>
		/// <value>The days.</value>
		public int days
		{
			get {return time.Days;}
		}

        /// <summary>
        /// Gets a value indicating whether this <see cref="Vellatix.Binding.DataTranslatorTimerListner"/> has days.
        /// </summary>
        /// <value><c>true</c> if has days; otherwise, <c>false</c>.</value>
        public bool hasDays
        {
            // Uses the days component, which equals whole days for positive spans.
            get{ return days > 0;}
        }

	    /// <summary>
	    /// Gets the hms format.
	    /// </summary>
	    /// <value>The hms format.</value>
        public string hmsFormat
        {
            // Uses total hours, so whole days fold into the hour field: 90061 seconds gives
            // 25:01:01. Each field is padded to at least two digits.
            get {return string.Format("{0:00}:{1:00}:{2:00}", totalHours,minutes,seconds);}
        }

	    /// <summary>
	    /// Initialize this instance.
	    /// </summary>
        protected override bool Init()
        {      
            return _sourceProperty.Initialize<float>();
        }

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">Changed.</param>
        protected override void PrepareData(ref bool changed)
        {          
            // Always reports a change, because the TimeSpan is rebuilt from the source on each
            // pass.
            changed = true;
            ResetTime(false);
        }

   
        /// <summary>
        /// send is false when called from PrepareData, which reports through changed. It is true
        /// when called from C_Update, which has no changed flag and must raise OnDataChanged
        /// itself.
        /// </summary>
        void ResetTime(bool send)
        {          
            float sec = PropertyDelegateUtils.Get<float>(_sourceProperty);
            _timeSpan = TimeSpan.FromSeconds(sec);
            if (send)
            {               
                OnDataChanged();
            }
            if (_dynamic)
            {
                // C_Update calls back into ResetTime, which passes it to RestartCoroutine again,
                // forming a half-second polling loop while _dynamic stays true.
                MonoBehaviourUtils.RestartCoroutine(this, C_Update);
            }
        }
       
		/// <summary>
		/// Get data sources.
		/// </summary>
		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _sourceProperty.GetTarget();
		}

        IEnumerator C_Update()
        {
            // Half-second interval between re-reads of the source.
            yield return new WaitForSeconds(0.5f);
            ResetTime(true);
        }
	}
}
