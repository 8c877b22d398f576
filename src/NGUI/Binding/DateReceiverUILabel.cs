/*
 * Shows any bound value as the text of the UILabel on the same object, converting it with ToString
 * on each receiver update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.NGUI.Binding
{
	/// <summary>
	/// Date reciver ui label.
	/// </summary>
	[AddComponentMenu("Data binding receivers/NGUI label")]
	[RequireComponent(typeof(UILabel))]
	public class DateReceiverUILabel : DataReceiverUIWidget 
	{
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object)), SerializeField]private PropertyDelegate _sourceProperty;
		private UILabel _label;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _label = GetComponent<UILabel>();
            // Fails when the label is missing or the property cannot be initialized as object.
            return _label != null && _sourceProperty.Initialize<object>();
        }
        
        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {
            var val = PropertyDelegateUtils.Get<object>(_sourceProperty);
            // A null value clears the label; any other value is shown through its own ToString.
            _label.text = val == null ? string.Empty : val.ToString();
        }

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return _sourceProperty.GetTarget();
        }
	}
}
