/*
 * Exposes whether another component that acts as a data source is itself enabled, and stays active
 * even while that source is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Binding
{
	/// <summary>
	/// Object data translator.
	/// </summary>
	public class DataTranslatorSourceEnabled : DataTranslator 
	{
        [SerializeField]private Component _source;
		/// <summary>
		/// Gets a value indicating whether this <see cref="Vellatix.Binding.DataTranslatorSourceEnabled"/> object is enabled.
		/// </summary>
		/// <value><c>true</c> if object is enabled; otherwise, <c>false</c>.</value>
		public bool value{get{return ((IDataSource)(object)_source).sourceEnabled;}}

		/// <summary>
		/// Counts as enabled once it is initialized and has a source, whether or not that source is
		/// enabled.
		/// </summary>
		public override bool sourceEnabled {
			get {
				return initialized && _source != null;
			}
		}

		public override bool canUpdateDisabled {
			get {
				return true;
			}
		}

		/// <summary>
		/// Prepare the data.
		/// </summary>
		/// <param name="changed">If set to <c>true</c> changed.</param>
		protected override void PrepareData (ref bool changed)
		{
			// Every pass counts as a change, because value reads the source's state directly and
			// no copy is kept to compare.
			changed = true;
		}

		/// <summary>
		/// Get data sources.
		/// </summary>
		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _source;
		}
	}
}
