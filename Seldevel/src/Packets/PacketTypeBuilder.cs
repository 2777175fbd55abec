using System;
using Seldevel.PacketGenerator;

namespace Packets
{
	/// <summary>
	/// The kinds of packet type text a ping type ID is built into.
	/// </summary>
	public enum PacketTypeKind
	{
		Generic
	}

	public static class PacketTypeBuilder
	{
		/// <summary>
		/// Generic: the protocol (GenericPacketType) of the ping type ID; an unknown ID gives
		/// Unsupported.
		/// </summary>
		public static string Build(PacketTypeKind kind, string pingTypeID)
		{
			GenericPacketType type;
			return (Enum.TryParse(pingTypeID, true, out type) ? type : GenericPacketType.Unsupported).ToString();
		}
	}
}
