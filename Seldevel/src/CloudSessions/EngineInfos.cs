using System;
using MagHubClient;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.PacketGenerator;

namespace CloudSessions
{
	/// <summary>
	/// A change of the settings: of a trace configuration (ConfigID), or of a collector's.
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class SettingsChangedArgs : ISettingsChangedEventArgs
	{
		public string CollectorID { get; set; }
		public string ConfigID { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class PacketGenInfo : IPacketGenInfo
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public GenericPacketType GenericPacketType { get; set; }
		public LicenseStatusMode RequiredLicenseMode { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class NetworkInterfaceData : INetworkInterfaceData
	{
		public string ID { get; set; }
		public string DisplayName { get; set; }
	}

	/// <summary>
	/// The hub connection as a cloud client (its sessions on agents) and as a cloud agent (its
	/// sessions for the hub).
	/// </summary>
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CloudConnectionInfo : ISentinelConnectionInfo, IMagnetoConnectionInfo
	{
		public MagHubClientConnectionState ConnectionState { get; set; }
		public int OpenSentinelSessions { get; set; }
		public int OpenMagnetoSessions { get; set; }
		public string LastConnectionErrorMessage { get; set; }
	}

	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class CloudConnectSessionInfo : ICloudConnectSessionInfo
	{
		public string OriginalTarget { get; set; }
		public DateTime LastSampleSetPersistedDateTime { get; set; }
		public DateTime LastSampleSetCollectedDateTime { get; set; }
		public string SessionUniqueID { get; set; }
		public long HubSessionID { get; set; }
		public long LastSampleSetDbId { get; set; }
		public CollectorMode Status { get; set; }
	}
}
