/*
 * Maps a float source onto a target property every frame, apart from the binding update cycle.
 * Update scales the source by sourceValueRatio, runs it through the progress curve, interpolates
 * between minTargetValue and maxTargetValue, and writes the result as an int or a float. Awake
 * initializes both properties and disables the component if the target cannot be written or the
 * source cannot be read.
 */
using UnityEngine;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
    [AddComponentMenu("Data binding receivers/Float progress curve")]
    public class FloatProgressBinding : MonoBehaviour
    {
        /// <summary>
        /// Where progress will be readed
        /// </summary>     
        [PropertyDelegateSettings(null, typeof(float))]public PropertyDelegate sourceValueProperty;
        /// <summary>
        /// Where will current progress be writed, progress in [min,max] range 
        /// </summary>
        public PropertyDelegate targetValueProperty;
        /// <summary>
        /// Progress scale [min, max]
        /// </summary>
        public float minTargetValue;
        /// <summary>
        /// Progress scale [min, max]
        /// </summary>
        public float maxTargetValue = 100f;
        /// <summary>
        /// If true - would be rounded to int
        /// </summary>
        public bool rountToInt;
        /// <summary>
        /// In WIP, do not use it, this is progress curve 
        /// </summary>     
        public AnimationCurve progress = AnimationCurve.Linear(0, 0, 1, 1);
        /// <summary>
        /// Scale of source progress
        /// </summary>
        public float sourceValueRatio = 1f;
        private float _currentProgress;
        private float _targetValue;

        void Awake() 
        {
            sourceValueProperty.Initialize<float>(); 
			if (rountToInt)
			{
				// rountToInt picks both the type initialized here and the Set call used in Update.
				// The two stay matched only if the flag keeps its value after Awake.
				targetValueProperty.Initialize<int>(); 
			}
			else
			{
				targetValueProperty.Initialize<float>(); 
			}
            
            // An already disabled component stays disabled. A missing read or write path turns
            // Update off instead of letting it fail every frame.
            enabled = enabled && targetValueProperty.canWrite && sourceValueProperty.canRead;

        }

        /// <summary>
        /// Mathf.Lerp clamps the curve result to 0..1, so the output stays between min and max.
        /// Example: source 50 with ratio 0.01 on the default linear curve gives 0.5, and with min 0
        /// and max 100 this writes 50.
        /// </summary>
        void Update()
        {
            // read
            _currentProgress = PropertyDelegateUtils.Get<float>(sourceValueProperty) * sourceValueRatio;
            // calc
            _targetValue = Mathf.Lerp (minTargetValue, maxTargetValue, progress.Evaluate (_currentProgress));
            //write
            if (rountToInt)
            {
                // Mathf.RoundToInt rounds halves to the even integer, so 2.5 gives 2.
                PropertyDelegateUtils.Set<int>(targetValueProperty, Mathf.RoundToInt(_targetValue));
            }
            else
            {
                PropertyDelegateUtils.Set<float>(targetValueProperty, _targetValue);
            }
        }
    }
}
