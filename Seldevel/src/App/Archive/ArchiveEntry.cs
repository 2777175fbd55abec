namespace App.Archive
{
	/// <summary>
	/// An archive entry as handed to a ColumnFormatter; nothing reads members of it yet.
	/// </summary>
	public class ArchiveEntry
	{
	}
}
