/*
 * Plain data shapes that the web services return for trace grids: one row per hop, holding that
 * hop's statistics, counts, times and extra named columns, plus header details for the grid. The
 * header is either a summary across hosts or a single target. The abstract header base carries
 * serialization hints so MessagePack, Newtonsoft JSON and data-contract serializers can round-trip
 * the concrete subtype. None of these types contain logic.
 */
using MessagePack;
using Newtonsoft.Json;
using NJsonSchema.Annotations;
using NJsonSchema.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Seldevel.Controller;
using Seldevel.Persistence;

namespace Seldevel.WebInterface.Services
{

	#region GridDetailsDTO

	public class TraceGraphRowDTO
	{
		public string UniqueID { get; set; }
		public string IP { get; set; }
		public string DNSName { get; set; }
		public string SentinelId { get; set; }
		public float PacketLoss { get; set; }
		public float Minimum { get; set; }
		public float Maximum { get; set; }
		public float Average { get; set; }
		public float Current { get; set; }

		public long GoodCount { get; set; }
		public long TotalCount { get; set; }
		public int HopNum { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public DateTime TraceStart { get; set; }
		public DateTime TraceEnd { get; set; }
		/// <summary>
		/// Starts empty, so a fresh row can take columns without a null check. The setter can still
		/// replace it, including with null.
		/// </summary>
		Dictionary<string, object> _columns = new Dictionary<string, object>();
		public Dictionary<string, object> Columns { get { return _columns; } set { _columns = value; } }
		public double TraceInterval { get; set; }
		public bool IsRunning { get; set; }
		public bool Editable { get; set; }
		public bool HasAlert { get; set; }
	}

	/// <summary>
	/// Union keys 0 and 1 are written into MessagePack data, so changing or reusing them breaks
	/// data that was already serialized. The JSON converter records the concrete type in a "Type"
	/// property. A new subtype needs entries in all three attribute kinds.
	/// </summary>
	[MessagePack.Union(0, typeof(SummaryDetailsDTO))]
	[MessagePack.Union(1, typeof(TargetDetailsDTO))]
	[Newtonsoft.Json.JsonConverter(typeof(JsonInheritanceConverter), "Type")]
	[KnownType(typeof(SummaryDetailsDTO))]
	[KnownType(typeof(TargetDetailsDTO))]
	public abstract class GridDetailsDTO
	{
		public string ConfigurationID { get; set; }

		public bool Editable { get; set; }
	}

	public class DisplaySettingsDTO
	{
		public int Scale { get; set; }
		public int Warn { get; set; }
		public int Bad { get; set; }
	}

	public class SummaryDetailsDTO : GridDetailsDTO
	{
		public string SummaryName { get; set; }
		public bool CanClose { get; set; }
		public bool IsAllTargets { get; set; }
		public int HostCount { get; set; }

	}

	public class TargetDetailsDTO : GridDetailsDTO
	{
		public string TargetDescription { get; set; }
		public string TargetIPAddress { get; set; }
		public string TargetDNSName { get; set; }
		public string TargetHostID { get; set; }
		public bool IsRunning { get; set; }
		public bool IsNew { get; set; }
		public double TraceInterval { get; set; }
		public DateTime FirstSample { get; set; }
		public DateTime LatestSample { get; set; }
		public long HubSentinelID { get; set; }
	}
	#endregion
}
