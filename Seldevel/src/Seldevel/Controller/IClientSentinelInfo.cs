/*
 * How the client sees one sentinel: its identity fields, online and service state, open and total
 * session counts, configuration flag, platform as a plain int, version and target version, and
 * last message time. DisplayString has no Member attribute, so it sits outside the numbered
 * members 1 to 15.
 */
using System;
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IClientSentinelInfo
	{
		[Member(1)]
		long ID { get; set; }
		[Member(2)]
		string UniqueID { get; set; }
		[Member(3)]
		string MachineID { get; set; }
		[Member(4)]
		string Name { get; set; }
		[Member(5)]
		bool IsOnline { get; set; }
		[Member(6)]
		int OpenSessions { get; set; }
		[Member(7)]
		int TotalSessions { get; set; }
		[Member(8)]
		string SecurityKey { get; set; }
		[Member(9)]
		bool Configured { get; set; }
		[Member(10)]
		DateTime LastMessageDateTime { get; set; }
		[Member(11)]
		int Platform { get; set; }
		[Member(12)]
		string Version { get; set; }
		[Member(13)]
		string TargetVersion { get; set; }
		[Member(14)]
		bool ServiceRunning { get; set; }
		[Member(15)]
		string MachineName { get; set; }

		string DisplayString { get; }
	}
}
