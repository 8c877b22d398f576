/*
 * Turns a list item's flat index into a grid row and column, reading the column limit and
 * arrangement from the owning GUIListGrid on every index refresh.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewListItemGridIndex : GUIItemViewListItemIndex
	{
		private int _maxPerLine;
		private bool _horizontal;
		private int _row;
		private int _col;

		public int rowIndex { get { return _row; }}
		public bool rowIndexEven { get { return rowIndex.Even(); }}
		public int colIndex { get { return _col; }}
		public bool colIndexEven { get { return colIndex.Even(); }}

		protected override void OnRefreshIndex()
		{
			var grid =(GUIListGrid)listItem.list;
			_maxPerLine = grid.maxPerLine;
			_horizontal = grid.arrangement == GUIListGrid.Arrangement.Horizontal;
			
			// With maxPerLine 3 and index 7, col is 1 and row is 2. A limit of zero or below keeps
			// every item on row 0. A vertical grid swaps the pair, giving col 2 and row 1.
			_col = _maxPerLine <= 0 ? index : index % _maxPerLine;
			_row = _maxPerLine <= 0 ? 0 : index / _maxPerLine;
			if(!_horizontal) CommonUtils.Swap(ref _col, ref _row);
		}
		
	}
}
