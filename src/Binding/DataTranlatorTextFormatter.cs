/*
 * Formats text like the simple formatter, but the format string itself comes from a bound string
 * property, so both the pattern and its arguments can change at run time. PrepareData reads the
 * format, then all arguments, and sets changed only when the resulting text differs from the
 * stored one. The format's target is yielded as a data source alongside each argument target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator text formatter.
    /// </summary>
    [AddComponentMenu("Data binding translators/Text formatter")]
    public class DataTranlatorTextFormatter : DataTranslator
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource),typeof(string))]private PropertyDelegate _formatProperty;
        /// <summary>
        /// Arguments properties.
        /// </summary>
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource),typeof(object))]private PropertyDelegate[] _argsProperties;
        string _text;
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string text
        {
            get {return _text;}
        }

        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            // The format property is initialized first and the && short-circuits, so if it fails
            // the argument properties are not initialized at all.
            return _formatProperty.Initialize<string>() && _argsProperties.All(p=>p.Initialize<object>());
        }   

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {          
            string format = PropertyDelegateUtils.Get<string>(_formatProperty);

            object[] args = _argsProperties.Select(PropertyDelegateUtils.Get<object>).ToArray();
            // The bound format must be non-null and its placeholders must fit the argument count,
            // or string.Format throws.
            string text = string.Format(format, args);

            // _text starts null, so the first pass always reports a change.
            if (text != _text)
            {
                _text = text;
                changed = true;
            }
        } 

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            // The format source comes first, so a change to the pattern alone also triggers an
            // update.
            yield return _formatProperty.GetTarget();
            foreach (PropertyDelegate property in _argsProperties)
            {
                yield return property.GetTarget();
            }
        }
    }
}
