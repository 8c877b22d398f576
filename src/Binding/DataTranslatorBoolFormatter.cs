/*
 * Combines several bound boolean sources into one value. Each BoolState reads its source and can
 * flip it on its own. PrepareData then joins all states with And or Or, optionally inverts the
 * joined result, and reports a change only when the final value differs from the stored one. Every
 * state's source is a data source, so a change in any of them re-runs the combination.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator bool formatter.
    /// </summary>
    [AddComponentMenu("Data binding translators/Bool formatter")]
    public class DataTranslatorBoolFormatter : DataTranslator
    {
        /// <summary>
        /// One input: a bound bool source plus an inversion flag for that input alone.
        /// </summary>
        [Serializable]private class BoolState
        {
            public bool inverse;
            [PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]public PropertyDelegate property;
            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <value>The value.</value>
            public bool value
            {
                // XOR with inverse flips the source only when inverse is set: true ^ true gives
                // false, and false ^ true gives true.
                get {return PropertyDelegateUtils.Get<bool>(property) ^ inverse;}
            }
        }

        /// <summary>
        /// Unity stores the numeric values, so renumbering these members changes the meaning of
        /// saved components.
        /// </summary>
        private enum Mode
        {
            And = 1, // strict to 1
            Or = 2
        }

        [SerializeField]Mode _mode = Mode.And;
        [SerializeField]BoolState[] _states;
        [SerializeField]bool _inverse;
        bool _value;

        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            return _states.All(s=>s.property.Initialize<bool>());
        }   
       
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public bool value
        {
            get {return _value;}
        }
        
        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {           
            bool val = false;              
            if (_mode == Mode.And)
            {
                // With no states All returns true, so an empty And gives true.
                val = _states.All(p=>p.value);
            }
            else
            {
                // With no states Any returns false. Example: states reading true and false give
                // false under And and true under Or.
                val = _states.Any(p=>p.value);
            } 
            if (_inverse)
            {
                // Applied after the join, so And with _inverse acts as NAND and Or with _inverse
                // acts as NOR.
                val = !val;
            }            
            // _value starts false, so a first result of false reports no change.
            if (val != _value)
            {
                _value = val;
                changed = true;
            }
        }

        /// <summary>
        /// Creates data binding object.
        /// </summary>
        /// <returns>The data binding object.</returns>
        protected override IEnumerable<object> GetDataSources()
        {
            return _states.Select(s=>s.property.GetTarget());
        }
    }
}
