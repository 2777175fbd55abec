using System.Collections.Generic;

namespace Seldevel.Model
{
	/// <summary>
	/// The columns of a grid. Each grid changes widths and visibility on its own copy, so Clone() and
	/// CloneColumns() copy every column, not just the list.
	/// </summary>
	public class ColumnDefCollection : List<ColumnDef>
	{
		public ColumnDefCollection()
		{
		}

		public ColumnDefCollection(IEnumerable<ColumnDef> columns) : base(columns)
		{
		}

		public object Clone()
		{
			return CloneColumns();
		}

		public ColumnDefCollection CloneColumns()
		{
			ColumnDefCollection copy = new ColumnDefCollection();
			foreach (ColumnDef column in this)
				copy.Add(column.Clone());
			return copy;
		}
	}
}
