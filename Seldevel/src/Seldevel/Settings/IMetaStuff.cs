namespace Seldevel.Settings
{
	/// <summary>
	/// Meta description of a settings screen or a packet type; the code reads no member of it yet.
	/// </summary>
	public interface IMetaStuff
	{
	}
}
