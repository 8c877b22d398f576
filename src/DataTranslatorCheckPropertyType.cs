/*
 * Reports whether the value of a bound property has exactly a type chosen in the inspector. Init
 * resolves the stored type name once. Each data pass reads the value, compares its runtime type,
 * and flags a change only when the true/false result flips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix
{
    /// <summary>
    /// Data translator check type.
    /// </summary>
    public class DataTranslatorCheckPropertyType : Vellatix.Binding.DataTranslator
    {
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object))]public PropertyDelegate property;
        /// <summary>
        /// Stored type name, resolved by ReflectionUtils.DeserializeType during Init.
        /// </summary>
        [SerializedType(excludeStatic=true)]public string checkTypeName;

        /// <summary>
        /// Gets a value indicating whether this <see cref="Vellatix.DataTranslatorCheckPropertyType"/> same type.
        /// </summary>
        /// <value><c>true</c> if same type; otherwise, <c>false</c>.</value>
        public bool sameType
        {
            get{ return _state;}
        }
        bool _state;
        System.Type _checkType;

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        protected override bool Init() 
        {
            _checkType = ReflectionUtils.DeserializeType(checkTypeName);
            // Initialization fails when the name does not resolve to a type.
            return property.Initialize<object>(true) && _checkType != null;
        }

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns> Data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return property.GetTarget();
        }

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed"> Changed.</param>
        protected override void PrepareData(ref bool changed)
        {
            object obj = PropertyDelegateUtils.Get<object>(property);
            var type = obj == null ? null : obj.GetType();
            // Only an exact type match counts, so a subclass or an interface implementer gives
            // false. A null value also gives false, because its type is taken as null while
            // _checkType is set.
            var state = type == _checkType;
            if (state != _state)
            {
                _state = state;
                changed = true;
            }
        }
    }
}
