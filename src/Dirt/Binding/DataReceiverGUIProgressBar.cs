/*
 * Feeds two bound integers, a current value and a target value, to the GUIDiscreteProgressBar on
 * the same object. Init finds the bar and initializes both properties, and each receiver update
 * passes both values on together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
    /// <summary>
    /// Data receiver GUI progress bar.
    /// </summary>
    [AddComponentMenu("Data binding receivers/GUIProgressBar")]
    [RequireComponent(typeof(GUIDiscreteProgressBar))]
    public class DataReceiverGUIProgressBar : DataReceiver
    {
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int)), SerializeField]private PropertyDelegate _currentValueProperty;
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))][SerializeField]private PropertyDelegate _targetValueProperty;
        private GUIDiscreteProgressBar _progressBar;

        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _progressBar = GetComponent<GUIDiscreteProgressBar>();
            // Fails if either property cannot be initialized as int or the bar is missing.
            return _currentValueProperty.Initialize<int>() 
                && _targetValueProperty.Initialize<int>() 
                && _progressBar != null;
        }
   
        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
           // Current value first, target second, both read fresh on each update.
           _progressBar.UpdateProgress(PropertyDelegateUtils.Get<int>(_currentValueProperty),
                                       PropertyDelegateUtils.Get<int>(_targetValueProperty));
        }

        /// <summary>
        /// Both sources are listed, so a change to either one refreshes the bar.
        /// </summary>
        protected override IEnumerable<object> GetDataSources ()
        {
            yield return _currentValueProperty.GetTarget();
            yield return _targetValueProperty.GetTarget();
        }
    }

}
