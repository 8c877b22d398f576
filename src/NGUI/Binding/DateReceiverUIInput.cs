/*
 * Two-way binding between a string property and the UIInput on the same object. Receiver updates
 * copy the source into the input's default text, value and label. UpdateSource writes the input's
 * value back when it differs, optionally cleaning it first. Update watches selection and submits
 * the input when it loses focus, so an edit is also committed when the field is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.NGUI.Binding
{
    /// <summary>
    /// Date reciver UI input.
    /// </summary>
    [AddComponentMenu("Data binding receivers/NGUI input")]
    [RequireComponent(typeof(UIInput))]
    public class DateReceiverUIInput : DataReceiverUIWidget
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(string))]private PropertyDelegate _sourceProperty;
        public bool clearWhitespaces;

        UIInput _input;
        bool _hasFocus;
        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            _input = GetComponent<UIInput>();
            // Needs both read and write access, because values flow in both directions.
            return _input != null && _sourceProperty.Initialize<string>() && _sourceProperty.canRead && _sourceProperty.canWrite;
        }

        /// <summary>
        /// Updates the receiver.
        /// </summary>
        protected override void OnUpdateReceiver ()
        {   
            var val = PropertyDelegateUtils.Get<string>(_sourceProperty);
            // A null source gives an empty default text, while the value and the label receive the
            // raw value.
            _input.defaultText = val ?? string.Empty;
            _input.value = val;
			_input.label.text = val;
        }

        protected override IEnumerable<object> GetDataSources ()
        {
            yield return _sourceProperty.GetTarget();
        }

        void Update()
        {
            // Only a change of selection is acted on; _hasFocus holds the last state seen.
            if (_input.isSelected != _hasFocus)
            {
                _hasFocus = _input.isSelected;
                if (! _hasFocus)
                {
                    // Submitting on loss of focus commits the edit when the field is left.
                    _input.Submit();
                }
            }
        }

        /// <summary>
        /// Updates the source.
        /// </summary>
        public void UpdateSource()
        {
            var val = _input.value;
            // Skips the write when the source already holds the same text.
            if (PropertyDelegateUtils.Get<string>(_sourceProperty)!= val)
            {
                if (clearWhitespaces)
                {
                    val = StringUtils.ClearText(val);
                    // The cleaned text is put back into the input, so the field shows what was
                    // stored.
                    _input.value = val;
                }
                PropertyDelegateUtils.Set<string>(_sourceProperty, val);
            }               
        }
    }
}
