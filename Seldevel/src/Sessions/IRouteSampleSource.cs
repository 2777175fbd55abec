/*
 * Fetches a host's sample records for a date window and count limit, and exposes a settable
 * Interval.
 */
using System;
using System.Collections.Generic;
using LatencyBuckets;

namespace Sessions
{
	public interface IRouteSampleSource
	{
		List<ISampleRecord> GetSamples(long hostID, int maxCount, DateTime start, DateTime end);

		TimeSpan Interval { get; set; }
	}
}
