// Stand-in for the maker's MagHubShared library: the data-transfer objects and messages that the
// engine exchanges with the cloud hub. They are plain classes; nothing here sends or receives.
using System;

namespace MagHubShared
{
	public static class ClientDisplayStringHelpers
	{
		public static string AgentStartTraceError(string errorMessage)
		{
			return errorMessage;
		}
	}
}

namespace MagHubShared.Data_Transfer_Objects
{
	public interface IClientInfo
	{
		bool Configured { get; }
		string Name { get; }
		long ID { get; }
		string UniqueID { get; }
		bool IsOnline { get; }
		int OpenSessions { get; }
		int TotalSessions { get; }
		string SecurityKey { get; }
		string MachineName { get; }
		DateTime LastMessageDateTime { get; }
		string MachineID { get; }
		int Platform { get; }
		string Version { get; }
		string TargetVersion { get; }
		bool ServiceRunning { get; }
	}

	public class SentinelInfo : IClientInfo
	{
		public bool Configured { get; set; }
		public string Name { get; set; }
		public long ID { get; set; }
		public string UniqueID { get; set; }
		public bool IsOnline { get; set; }
		public int OpenSessions { get; set; }
		public int TotalSessions { get; set; }
		public string SecurityKey { get; set; }
		public string MachineName { get; set; }
		public DateTime LastMessageDateTime { get; set; }
		public string MachineID { get; set; }
		public int Platform { get; set; }
		public string Version { get; set; }
		public string TargetVersion { get; set; }
		public bool ServiceRunning { get; set; }
		public string ClientDetails { get; set; }
	}
}

namespace MagHubShared.Messaging.Messages.MagnetoMessages
{
	public class CreateNewSessionMessage
	{
		public long SentinelID { get; set; }
		public string RequestUniqueID { get; set; }
		public string MagnetoUniqueID { get; set; }
		public string ConfigID { get; set; }
		public string ConfigJson { get; set; }
		public string GenericPacketType { get; set; }
		public string TargetDescription { get; set; }
		public uint TraceInterval { get; set; }
	}

	public class LndRequestMessage
	{
		public long SentinelID { get; set; }
		public string MagnetoUniqueID { get; set; }
		public string RequestGuid { get; set; }
		public bool UseProtocolArp { get; set; }
		public bool UseProtocolSsdp { get; set; }
		public bool UseProtocolSubnetPing { get; set; }
		public bool UseProtocolZeroconf { get; set; }
	}

	public class LndStopMessage
	{
		public long SentinelID { get; set; }
		public string MagnetoUniqueID { get; set; }
		public string RequestGuid { get; set; }
	}
}

namespace MagHubShared.Messaging.Messages.SentinelMessages
{
	public enum SessionRefusedReason
	{
		MaximumTracesReached
	}

	public class CreateNewSessionResultMessage
	{
		public long SentinelID { get; set; }
		public string RequestUniqueID { get; set; }
		public bool Successful { get; set; }
		public string TargetIPAddress { get; set; }
		public string TargetHostname { get; set; }
		public string SessionUniqueID { get; set; }
		public long SessionID { get; set; }
		public string SentinelUniqueID { get; set; }
		public SessionRefusedReason RefusedReason { get; set; }
		public string ErrorMessage { get; set; }
		public int SessionLimit { get; set; }
	}

	public class LndRequestAcceptedMessage
	{
		public string RequestGuid { get; set; }
	}
}

namespace MagHubShared.SessionSyncState
{
	public class MagnetoSessionSyncState
	{
		public long SentinelID { get; set; }
		public long SessionID { get; set; }
		public string SessionUniqueID { get; set; }
	}

	public class HostMessageData
	{
		public long ObjectID { get; set; }
		public int HostID { get; set; }
		public string IPAddress { get; set; }
		public string Hostname { get; set; }
		public string Alias { get; set; }
	}

	public class ExceptionBundleMessageData
	{
		public long ObjectID { get; set; }
		public string ExceptionBundleJson { get; set; }
	}

	public class RouteMessageData
	{
		public long ObjectID { get; set; }
		public int[] HostIDs { get; set; }
	}

	public class SampleSetMessageData
	{
		public long ObjectID { get; set; }
		public DateTime SampleSetDateTime { get; set; }
		public bool IsStartTrace { get; set; }
		public byte[] Latencies { get; set; }
		public long RouteID { get; set; }
		public uint TraceInterval { get; set; }
	}

	public class CommentMessageData
	{
		public long CommentID { get; set; }
		public string CommentValue { get; set; }
		public DateTime DateTime { get; set; }
		public long ObjectID { get; set; }
	}

	public static class MessageDateTimeExtensions
	{
		/// <summary>
		/// Message times travel in UTC.
		/// </summary>
		public static DateTime ToMessageDateTime(this DateTime value)
		{
			return value.ToUniversalTime();
		}
	}
}
