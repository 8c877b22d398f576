/*
 * Merges the values of several bound properties into one flat list. Each pass clears and refills
 * the same list instance. Values that are IList are spread item by item, anything else is added as
 * a single item, and nulls can be removed at the end. The object exposed through list never
 * changes, only its contents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator enumerable list.
    /// </summary>
    [AddComponentMenu("Data binding translators/To list")]
    public class DataTranslatorToList : DataTranslator
    {
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object))]public PropertyDelegate[] properties;
        /// <summary>
        /// When true, null values and null items from spread lists are dropped after merging.
        /// </summary>
        public bool excludeNull;

        List<object> _list = new List<object>();

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public System.Collections.IList list
        {
            get {return _list;}
        }

        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            return properties.All(p=>p.Initialize<object>());
        }   

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {
            _list.Clear();
            foreach (PropertyDelegate delegateSource in properties)
            {
                object obj = PropertyDelegateUtils.Get<object>(delegateSource);
                // Only one level is spread, so a list inside a list is added as one item. A string
                // is not an IList, so it stays whole.
                var list = obj as System.Collections.IList;
                if (list != null)
                {
                    foreach (object val in list)
                    {
                        _list.Add(val);
                    }                    
                }
                else
                {
                    // A null value is added too, unless excludeNull removes it later. Example:
                    // values [1, 2], null and "x" give [1, 2, null, "x"], or [1, 2, "x"] with
                    // excludeNull.
                    _list.Add(obj);
                }
            }

            if (excludeNull)
            {
                _list.RemoveAll(obj=>obj == null);
            }

            // Always reports a change, because the list is rebuilt in place and there is no
            // earlier copy to compare with.
            changed = true;
        }



        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            return properties.Select(p=>p.GetTarget());
        }
    }
}
