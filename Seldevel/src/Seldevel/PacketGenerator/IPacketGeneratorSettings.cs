namespace Seldevel.PacketGenerator
{
	/// <summary>
	/// Marks the settings of one packet generator.
	/// </summary>
	public interface IPacketGeneratorSettings
	{
	}
}
