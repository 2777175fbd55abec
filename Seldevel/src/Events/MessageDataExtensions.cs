/*
 * Extension methods that turn domain objects (hosts, exception bundles, metrics, route samples and
 * comments) into message-data objects, mostly by copying identifiers and fields across. The
 * sample-set conversion does more: it packs the latency floats into a byte array and rounds the
 * timeout up to whole milliseconds. The methods share no state and may be called in any order.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using A;
using CloudSessions;
using LatencyBuckets;
using Seldevel.Persistence.Sqlite;
using MagHubShared.Messaging.Messages.SentinelMessages;
using Seldevel.ExceptionManagement;
using System.Net;
using MagHubShared.SessionSyncState;

namespace Events
{
	public static class MessageDataExtensions
	{
		public static HostMessageData ToHostMessageData(this Host data)
		{
			return new HostMessageData()
			{
				ObjectID = data.GetDbId(),
				HostID = data.HostID,
				IPAddress = data.IPAddress.ToString(),
				Hostname = data.HostName,
				Alias = data.AliasName
			};
		}

		public static ExceptionBundleMessageData ToExceptionBundleMessageData(this ExceptionBundle data)
		{
			return new ExceptionBundleMessageData()
			{
				ObjectID = data.CloudID,
				ExceptionBundleJson = data.ToJson(Formatting.None)
			};
		}

		public static RouteMessageData ToRouteMessageData(this Metric data)
		{
			return new RouteMessageData()
			{
				ObjectID = data.GetId(),
				HostIDs = data.Hosts().GetHostIDs()
			};
		}

		public static SampleSetMessageData ToSampleSetMessageData(this RouteSample data)
		{
			var floats = data.Latencies().Values.ToArray();
			// Four bytes per float, so the array holds every sample value in the order the Latencies
			// values enumerate; an empty set gives an empty array.
			var bytes = new byte[floats.Length * 4]; // A float is 4 bytes.
			// The count is in bytes, not floats, and the copy keeps each float's raw bytes in the
			// machine's own byte order.
			Buffer.BlockCopy(floats, 0, bytes, 0, bytes.Length);
			
			return new SampleSetMessageData()
			{
				ObjectID = data.GetId(),
				SampleSetDateTime = data.GetTime().ToMessageDateTime(),
				IsStartTrace = data.IsPartial(),
				Latencies = bytes,
				RouteID = data.Route().GetId(),
				TraceInterval = (uint)Math.Ceiling(data.Timeout().TotalMilliseconds)
			};
		}

		public static CommentMessageData ToCommentMessageData(this Comment data)
		{
			return new CommentMessageData()
			{
				CommentID = data.GetId(),
				CommentValue = data.GetText(),
				DateTime = data.GetDate().ToMessageDateTime(),
				ObjectID = data.ObjectID
			};
		}
	}
}
