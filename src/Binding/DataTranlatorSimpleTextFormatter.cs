/*
 * Builds a string from a format set in the inspector and the values of several bound source
 * properties, and exposes it as text. Init must succeed for every argument property first. On each
 * data pass PrepareData reads all arguments in order, formats them, and flags a change only when
 * the string differs from the last one. GetDataSources yields each argument's target, so the
 * translator updates when any of them changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Binding
{
    /// <summary>
    /// Data translator simple text formatter. How to use: http://msdn.microsoft.com/en-us/library/txafckwd.aspx <http://msdn.microsoft.com/en-us/library/txafckwd.aspx>`_
    /// </summary>
    /// <example>
    /// <code>
    /// public class MyClass {
    ///     public double pi;
    ///     public int foo = 59;
    /// }
    /// 
    /// void Start() {
    ///     MyClass myClass = new MyClass();
    ///     myClass.pi = Math.PI;
    ///     string greeting = string.Format(" String     Output\n" +
    ///         "{0}{1,11}Formatted as 'd9'{2,4:d9}\n" +
    ///         "{3}{4,20:N5}", "",
    ///         "myClass.foo", myClass.foo, System.Environment.NewLine,
    ///         "myClass.pi", myClass.pi);
    ///     Debug.Log(greeting);
    /// }
    /// 
    /// Display
    ///"String     Output
    ///myClass.foo Formatted as 'd9' 000000059
    ///myClass.pi        3.14159"
    /// </code>
    /// </example>
    [AddComponentMenu("Data binding translators/Text simple formatter")]
    public class DataTranlatorSimpleTextFormatter : DataTranslator
    {
        /// <summary>
        /// Arguments properties.
        /// </summary>
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(object))]private PropertyDelegate[] _argsProperties;
        /// <summary>
        /// Last formatted result. It starts null, and string.Format never returns null, so the
        /// first pass always counts as a change.
        /// </summary>
        string _text;

        /// <summary>
        /// Formatting :) How to use: http://msdn.microsoft.com/en-us/library/txafckwd.aspx <http://msdn.microsoft.com/en-us/library/txafckwd.aspx>`_      
        /// </summary>
        [SerializeField]
        private string _format = "{0}";
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string text
        {
            get { return _text; }
        }

        /// <summary>
        /// Receiver prepared to receive data
        /// </summary>
        protected override bool Init()
        {
            // Every argument property must initialize as object, and one failure makes the whole
            // translator fail to initialize. An empty array passes, since All is true when there
            // are no elements.
            return _argsProperties.All(p=>p.Initialize<object>());
        }

        /// <summary>
        /// Prepares the data.
        /// </summary>
        /// <param name="changed">If set to <c>true</c> changed.</param>
        protected override void PrepareData(ref bool changed)
        {
            var p = _argsProperties; // fix unity 4.5.4
            object[] args = p.SelectArray(PropertyDelegateUtils.Get<object>);
            // Arguments follow the array order, so index 0 fills {0}. Example: the format "{0} /
            // {1}" with values 3 and 10 gives "3 / 10". A placeholder index beyond the argument
            // count makes string.Format throw a FormatException.
            string text = string.Format(_format, args);         

            // An identical result leaves changed untouched, so receivers are not refreshed without
            // need.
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
            // Yields one target per argument property, in array order.
            foreach (PropertyDelegate property in _argsProperties)
            {
                yield return property.GetTarget();
            }
        }
    }
}
