namespace Seldevel.Persistence.Sqlite
{
	/// <summary>
	/// A column as handed to a ColumnFormatter; nothing reads members of it yet.
	/// </summary>
	public class ColumnSpec
	{
	}
}
