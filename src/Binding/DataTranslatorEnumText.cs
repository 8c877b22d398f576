/*
 * Turns a bound enum value into a localization key built from the enum's type name, the value's
 * name and a configurable suffix. The localized string is exposed as text. PrepareData rebuilds
 * the key and flags a change only when it differs, while text looks the key up through
 * DBText.Localize on every read. While enabled, the component also listens to DBText.textChanged,
 * so a change of localized text triggers the same update as a change of the enum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator enum text.
    /// </summary>
    [AddComponentMenu("Data binding translators/Enum text")]
    public class DataTranslatorEnumText : DataTranslator
    {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource),typeof(Enum))]private PropertyDelegate _keyProperty;
        /// <summary>
        /// Suffix placed after the @ in every generated key.
        /// </summary>
        [SerializeField]private string _key = "Title";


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
            return _keyProperty.Initialize<Enum>();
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
            // Subscribing here and unsubscribing in OnDisable keeps the static event from calling
            // into a disabled component.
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
        /// Empty until the first pass. Any generated key differs from it, so the first pass always
        /// reports a change.
        /// </summary>
        string _textKey = string.Empty;


        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {           
            Enum key = PropertyDelegateUtils.Get<Enum>(_keyProperty);
            string textKey = GetTextKey(key, _key);
            if (textKey != _textKey)
            {
                _textKey = textKey;
                changed = true;
            }                    
        }

        /// <summary>
        /// Gets the text key.
        /// </summary>
        /// <returns>The text key.</returns>
        /// <param name="value">Value.</param>
        public static string GetTextKey(Enum value, string key)
        {
            // value must be non-null, because its type is read. Example: an enum named Weapon with
            // value Sword and key Title gives Weapon.Sword@Title.
            return string.Format("{0}.{1}@{2}", value.GetType().Name,value, key);
        }
    }
}
