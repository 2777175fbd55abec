namespace Sessions2
{
	/// <summary>
	/// A column as handed to a ColumnFormatter; nothing reads members of it yet.
	/// </summary>
	public class ColumnSpec
	{
	}
}
