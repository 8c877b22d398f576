/*
 * Rewrites the depths of all child widgets, including inactive ones, from a bound integer. This
 * shifts the whole group into a block of depths while keeping its internal order. Widgets are
 * collected once in Init, and each update writes depths only when the bound value changes.
 */
using UnityEngine;
using Vellatix.Binding;


namespace Vellatix.NGUI
{
	public class NGUIWidgetsDepth : DataReceiver
	{
		public int startDepth;
		[Header("0 = Widgets count")]
		public int totalDepth;

		public PropertyDelegate depthProperty;
		System.Collections.Generic.List<UIWidget> _widgets = new System.Collections.Generic.List<UIWidget>();
		int? _currentDepth;

        protected override bool Init()
        {
			GetComponentsInChildren(true, _widgets);
			// Sorting by each widget's existing depth preserves their relative order when the new
			// consecutive depths are assigned.
			ArrayUtils.Sort(_widgets, w => w.depth);

			// Zero means the block size equals the number of widgets found. This is done once
			// here, so later changes to the widget count do not alter it.
			if(totalDepth == 0 ) {
				totalDepth = _widgets.Count;
			}

			return depthProperty.Initialize<int>();
        }

        protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
        {
            yield return depthProperty.GetTarget();
        }

        protected override void OnUpdateReceiver()
        {
			int depth = depthProperty.GetValue<int>();
			// The nullable field forces the first update to apply even when the bound value is
			// zero.
			if (_currentDepth == null || _currentDepth.Value != depth) {
				_currentDepth = depth;
				// For example, startDepth 100, bound depth 2 and totalDepth 5 give 110, so the
				// widgets get depths 110 to 114.
				int modDepth = startDepth + depth * totalDepth;

				for (int i = 0; i < _widgets.Count; ++i) {
					_widgets[i].depth = modDepth + i;
				}
			}
        }
    }
}
