/*
 * A per-sample measurement record. Every property is settable except Timestamp, which is
 * read-only, so the implementation rather than callers fixes its value.
 */
using System;

namespace LatencyBuckets
{
	public interface ISampleRecord
	{
		float Latency { get; set; }
		float Jitter { get; set; }
		float MinLatency { get; set; }
		int HopCount { get; set; }
		int Retries { get; set; }
		bool IsTimeout { get; set; }
		bool IsResolved { get; set; }
		float Loss { get; set; }
		int Port { get; set; }
		long Bytes { get; set; }
		short Ttl { get; set; }
		DateTime Timestamp { get; }
		int Sequence { get; set; }
	}
}
