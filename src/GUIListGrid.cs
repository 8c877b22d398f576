/*
 * Lays out a list's child transforms in a grid of fixed-size cells. UpdateElementsPosition walks
 * the elements in order and hands each one's column and row to GetPosition, which converts them to
 * a local position. GetPosition places the whole grid around the local origin according to
 * gridPivot, then shifts each cell by cellPivot and cellDelta. The UIListUtils extensions sort
 * each Pivot into its horizontal and vertical halves so that GetPosition can branch on them.
 */
using UnityEngine;

namespace Vellatix
{
public class GUIListGrid : GUIList
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Arrangement arrangement;
	public Vector2     cellDelta;

	public float cellWidth  = 200;
	public float cellHeight = 200;

	public Pivot gridPivot = Pivot.Center;
	public Pivot cellPivot = Pivot.Center;

	/// <summary>
	/// Cells per line before wrapping; zero or less keeps every element on one line.
	/// </summary>
	public int maxPerLine;

	protected override void UpdateElementsPosition(Transform[] list)
	{
		UpdatePositions(list, 1);
	}

	/// <summary>
	/// posPercent scales only the step between cells and not the half-cell offsets, so 1 gives full
	/// spacing.
	/// </summary>
	protected void UpdatePositions(Transform[] list, float posPercent)
	{
		int x = 0;
		int y = 0;
		int count = list.Length;

		foreach (var element in list)
		{
			var position = GetPosition(x, y, count, posPercent);
			element.localPosition = position;

			// x counts along a line and y counts lines; with maxPerLine of 3 the fourth element
			// lands at (0, 1).
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	public Vector3 GetPosition(int x, int y, int count, float percent)
	{
		// Horizontal runs x along the X axis and lines down the Y axis; Vertical swaps the two
		// axes.
		var horizontal = arrangement == Arrangement.Horizontal;

		float posX = 0;
		float posY = 0;

		var maxInLine = maxPerLine <= 0 ? count : maxPerLine;
		// Ceiling division: with count 7 and maxPerLine 3, (7 + (3 - 1) % 3) / 3 gives 3 lines,
		// and with count 6 it gives 2.
		var linesCount = maxPerLine <= 0 ? 1 : (count + (maxPerLine - count % maxPerLine) % maxPerLine) / maxPerLine;

		// A centred pivot puts the grid's middle on the origin: with 2 lines of height 200, rows
		// sit at 100 and -100.
		if (gridPivot.IsCenterY())
		{
			posY = horizontal
				? (linesCount * cellHeight * 0.5f) - (y * cellHeight * percent) - cellHeight * 0.5f
				: (maxInLine * cellHeight * 0.5f) - (x * cellHeight * percent) - cellHeight * 0.5f;
		}
		else if (gridPivot.IsTop())
		{
			posY = horizontal
				? -(y * cellHeight * percent + cellHeight * 0.5f)
				: -(x * cellHeight * percent + cellHeight * 0.5f);
		}
		else if (gridPivot.IsBottom())
		{
			posY = horizontal
				? (y * cellHeight * percent + cellHeight * 0.5f)
				: (x * cellHeight * percent + cellHeight * 0.5f);
		}

		// cellPivot moves the cell by half its size after the grid offset, so the element's anchor
		// sits on that cell edge.
		if (cellPivot.IsTop())
		{
			posY += cellHeight * 0.5f;
		}
		else if (cellPivot.IsBottom())
		{
			posY -= cellHeight * 0.5f;
		}

		if (gridPivot.IsCenterX())
		{
			posX = horizontal
				? (-maxInLine * cellWidth * 0.5f) + (x * cellWidth * percent) + cellWidth * 0.5f
				: (-linesCount * cellWidth * 0.5f) + (y * cellWidth * percent) + cellWidth * 0.5f;
		}
		else if (gridPivot.IsLeft())
		{
			posX = horizontal
				? (x * cellWidth * percent + cellWidth * 0.5f)
				: (y * cellWidth * percent + cellWidth * 0.5f);
		}
		else if (gridPivot.IsRight())
		{
			posX = horizontal
				? -(x * cellWidth * percent + cellWidth * 0.5f)
				: -(y * cellWidth * percent + cellWidth * 0.5f);
		}

		if (cellPivot.IsLeft())
		{
			posX -= cellWidth * 0.5f;
		}
		else if (cellPivot.IsRight())
		{
			posX += cellWidth * 0.5f;
		}

		// cellDelta is added last as a fixed shift of every cell; z is always 0.
		return new Vector3(posX + cellDelta.x, posY + cellDelta.y, 0);
	}
}

/// <summary>
/// The nine pivots fall into exactly one of Left, CenterX or Right, and one of Top, CenterY or
/// Bottom.
/// </summary>
public static class UIListUtils
{
	public static bool IsLeft(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Left
			|| pivot == GUIListGrid.Pivot.TopLeft
			|| pivot == GUIListGrid.Pivot.BottomLeft;
	}

	public static bool IsRight(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Right
			|| pivot == GUIListGrid.Pivot.TopRight
			|| pivot == GUIListGrid.Pivot.BottomRight;
	}

	public static bool IsCenterX(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Center
			|| pivot == GUIListGrid.Pivot.Top
			|| pivot == GUIListGrid.Pivot.Bottom;
	}

	public static bool IsTop(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Top
			|| pivot == GUIListGrid.Pivot.TopLeft
			|| pivot == GUIListGrid.Pivot.TopRight;
	}

	public static bool IsBottom(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Bottom
			|| pivot == GUIListGrid.Pivot.BottomLeft
			|| pivot == GUIListGrid.Pivot.BottomRight;
	}

	public static bool IsCenterY(this GUIListGrid.Pivot pivot)
	{
		return pivot == GUIListGrid.Pivot.Center
			|| pivot == GUIListGrid.Pivot.Left
			|| pivot == GUIListGrid.Pivot.Right;
	}
}
}
