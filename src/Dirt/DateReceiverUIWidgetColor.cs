/*
 * Copies a bound Color into the color of the UIWidget on the same object on every receiver update,
 * without comparing it to the previous colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Date reciver UI widget color.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    [AddComponentMenu("Data binding receivers/NGUI widget color")]
    public class DateReceiverUIWidgetColor : DataReceiver
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(Color))]private PropertyDelegate _colorProperty;

        UIWidget _widget;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _widget = GetComponent<UIWidget>();
            // The widget is looked up first; if it is missing, the property is not initialized.
            return _widget != null && _colorProperty.Initialize<Color>();
        }
  
        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
            // Works with any widget subtype, because only the base UIWidget color is set.
            _widget.color = PropertyDelegateUtils.Get<Color>(_colorProperty);
        }

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return _colorProperty.GetTarget();
        }
    }  
}
