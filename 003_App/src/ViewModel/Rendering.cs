using System.Collections.Generic;
using System.Linq;
using C;
using NGraphics;
using Seldevel.Common;

namespace a
{
	/// <summary>
	/// The rows of a grid as they are drawn into an image.
	/// </summary>
	public class aQ
	{
		public aQ(TraceSession session, TargetHistoryStore columns, IEnumerable<TraceHostItem> rows, IDateTimeRange range)
		{
			Rows = rows.ToList();
		}

		internal List<TraceHostItem> Rows { get; }
	}

	/// <summary>
	/// The display state of a grid's columns.
	/// </summary>
	public class aD
	{
	}

	/// <summary>
	/// Draws a window's grid and time graph into an image canvas that its caller makes.
	/// </summary>
	public class aG
	{
		public const double RowHeight = 20.0;

		public aG(TraceSession session, aQ data)
		{
			Data = data;
		}

		internal aQ Data { get; }

		public delegate IImageCanvas A(double width, double height);
	}

	public static class aGRenderer
	{
		/// <summary>
		/// Asks for a canvas tall enough for a header row, every grid row and the time graph.
		/// </summary>
		public static IImageCanvas A(this aG grid, double width, double heightOffset, TargetHistoryStore columns, aD columnStates, aG.A createCanvas)
		{
			return createCanvas(width, (grid.Data.Rows.Count + 1) * aG.RowHeight + heightOffset);
		}
	}
}
