using Microsoft.Data.Sqlite;

namespace Utils
{
	public static class DataTyper
	{
		/// <summary>
		/// The row id of the last row inserted on the connection.
		/// </summary>
		public static long LastInsertRowId(SqliteConnection connection)
		{
			return SQLitePCL.raw.sqlite3_last_insert_rowid(connection.Handle);
		}
	}
}
