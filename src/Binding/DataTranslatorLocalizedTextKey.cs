/*
 * Reads a localization key from a bound string property and exposes its localized text, looked up
 * through DBText.Localize on each read of text. The key is refreshed on every data pass. While
 * enabled, the component follows DBText.textChanged, so a change of localized text also pushes an
 * update to receivers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator localized text key.
    /// </summary>
    [AddComponentMenu("Data binding translators/Localized text key")]
    public class DataTranslatorLocalizedTextKey : DataTranslator
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource),typeof(string))]private PropertyDelegate _keyProperty;
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string text{get {return DBText.Localize(_textKey);}}

        /// <summary>
        /// Binding initialize.
        /// </summary>
        protected override bool Init()
        {
            return _keyProperty.Initialize<string>();
        }  
     
        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return _keyProperty.GetTarget();
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            // Paired with the removal in OnDisable, so the static event only reaches enabled
            // components.
            DBText.textChanged += OnDataChanged;
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            DBText.textChanged -= OnDataChanged;
        }
        /// <summary>
        /// Last key read. It starts empty, so text localizes an empty key until the first pass.
        /// </summary>
        string _textKey = string.Empty;

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {           
            // A null source value falls back to an empty key. The key is stored and a change is
            // reported on every pass, even when the key is the same as before.
            string key = PropertyDelegateUtils.Get<string>(_keyProperty) ?? string.Empty;
            if (key != null)
            {
                _textKey = key;
                changed = true;
            }                    
        }
    }
}
