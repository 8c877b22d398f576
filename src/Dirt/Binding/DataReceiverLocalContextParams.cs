/*
 * Feeds a list of bound property values to the sibling GUIViewLocalContext as its context
 * parameters. Init finds that view and prepares each delegate; the delegates' targets serve as
 * data sources; each receiver update reads every value and forwards the array.
 */
using Vellatix;
using Vellatix.Binding;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Dirt.Binding {
	[RequireComponent(typeof(GUIViewLocalContext))]
	public class DataReceiverLocalContextParams : DataReceiver {
		[SerializeField]
		PropertyDelegate[] _params;

		GUIViewLocalContext _view;

		protected override bool Init() {
			_view = GetComponent<GUIViewLocalContext>();

			// Init succeeds only if the sibling view exists and every delegate initializes as an
			// object-valued property.
			return _view != null && _params.All(p => p.Initialize<object>());
		}

		protected override IEnumerable<object> GetDataSources() {
			return _params.Select(p => p.GetTarget());
		}

		protected override void OnUpdateReceiver() {
			_view.SetContextParams(_params.SelectArray(p => p.GetValue<object>()));
		}
	}
}
