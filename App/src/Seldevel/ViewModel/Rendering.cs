using System.Collections.Generic;
using System.Linq;
using C;
using NGraphics;
using Seldevel.Common;

namespace Seldevel.ViewModel
{
	/// <summary>
	/// The rows of a grid as they are drawn into an image.
	/// </summary>
	public class GridImageData
	{
		public GridImageData(TraceSession session, TargetHistoryStore columns, IEnumerable<TraceHostItem> rows, IDateTimeRange range)
		{
			Rows = rows.ToList();
		}

		internal List<TraceHostItem> Rows { get; }
	}

	/// <summary>
	/// The display state of a grid's columns.
	/// </summary>
	public class ColumnDisplayStates
	{
	}

	/// <summary>
	/// Draws a window's grid and time graph into an image canvas that its caller makes.
	/// </summary>
	public class GridImage
	{
		public const double RowHeight = 20.0;

		public GridImage(TraceSession session, GridImageData data)
		{
			Data = data;
		}

		internal GridImageData Data { get; }

		public delegate IImageCanvas CanvasFactory(double width, double height);
	}

	public static class GridImageRenderer
	{
		/// <summary>
		/// Asks for a canvas tall enough for a header row, every grid row and the time graph.
		/// </summary>
		public static IImageCanvas Render(this GridImage grid, double width, double heightOffset, TargetHistoryStore columns, ColumnDisplayStates columnStates, GridImage.CanvasFactory createCanvas)
		{
			return createCanvas(width, (grid.Data.Rows.Count + 1) * GridImage.RowHeight + heightOffset);
		}
	}
}
