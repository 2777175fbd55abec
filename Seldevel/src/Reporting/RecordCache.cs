/*
 * Keeps one loaded batch of sample records per duration for a single owner id, in a cache whose
 * entries expire after a few minutes. GetRecords reuses a batch when its stored range covers the
 * requested one. Otherwise it loads the requested range from the source and replaces the entry.
 * The result is filtered to the range, deduplicated by timestamp and sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sessions;
using LatencyBuckets;
using Collectors;
using CloudSessions;

namespace Reporting
{
	/// <summary>Cache for a subset of the sample history that is expensive to load.</summary>
	public class RecordCache : RecordSourceBase
	{
		private readonly long ownerId;

		/// <summary>
		/// Keyed by duration, so each duration holds at most one batch.
		/// </summary>
		private readonly ExpiringCache<int, CacheEntry> cache;

		private readonly IRouteSampleSource source;

		private const int CacheMinutes = 6;

		public long GetOwnerId()
		{
			return ownerId;
		}

		public RecordCache(long sensorId, IRouteSampleSource reader)
		{
			ownerId = sensorId;
			cache = new ExpiringCache<int, CacheEntry>(TimeSpan.FromMinutes(CacheMinutes));
			CacheRegistry.GetInstance().Register(cache);
			source = reader;
		}

		public void ClearCache()
		{
			cache.Clear();
		}

		public List<ISampleRecord> GetRecords(int duration, DateTime start, DateTime end)
		{
			CacheEntry entry = cache.GetOrUpdate(duration, (int _) =>
			{
					var val = new CacheEntry();
					val.SetRecords(source.GetSamples(ownerId, duration, start, end));
					val.SetStart(start);
					val.SetEnd(end);
					return val;
			}, (_, cached) =>
				{
					// Cached 10:00–12:00 covers a 10:30–11:00 request and is reused; a 09:00–11:00
					// request reloads and replaces the wider entry.
					if (cached.GetStart() <= start && cached.GetEnd() >= end)
					{
						return cached;
					}
					
					var val = new CacheEntry();
					val.SetRecords(source.GetSamples(ownerId, duration, start, end));
					val.SetStart(start);
					val.SetEnd(end);
					return val;
				});
			// A reused batch can hold records outside the requested range, so it is filtered with
			// inclusive bounds.
			var res = new List<ISampleRecord>(entry.GetRecords().Count);
			foreach (ISampleRecord record in entry.GetRecords())
			{
				if (record.Timestamp >= start && record.Timestamp <= end)
				{
					res.Add(record);
				}
			}
			// For duplicate timestamps the first record in batch order is kept.
			return res.GroupBy(s => s.Timestamp).Select(f => f.First()).OrderBy(s => s.Timestamp).ToList();
		}

		/// <summary>
		/// Stores the range a batch was loaded for, which the coverage test compares against.
		/// </summary>
		private class CacheEntry
		{
			private List<ISampleRecord> records;

			private DateTime start;

			private DateTime end;

			public List<ISampleRecord> GetRecords()
			{
				return records;
			}

			public void SetRecords(List<ISampleRecord> value)
			{
				records = value;
			}

			public DateTime GetStart()
			{
				return start;
			}

			public void SetStart(DateTime value)
			{
				start = value;
			}

			public DateTime GetEnd()
			{
				return end;
			}

			public void SetEnd(DateTime value)
			{
				end = value;
			}
		}
	}
}
