using System.Collections.Generic;

namespace Sessions
{
	/// <summary>
	/// An index over columns of one table; a unique index allows each combination once.
	/// </summary>
	public class SessionTableDefinition
	{
		private string table;
		private readonly List<string> columns = new List<string>();
		private bool unique;

		public string GetTable()
		{
			return table;
		}

		public void SetTable(string value)
		{
			table = value;
		}

		public List<string> Columns()
		{
			return columns;
		}

		public bool IsUnique()
		{
			return unique;
		}

		public void SetUnique(bool value)
		{
			unique = value;
		}
	}
}
