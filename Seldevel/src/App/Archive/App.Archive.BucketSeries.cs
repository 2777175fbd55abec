/*
 * Caches data-point buckets keyed by start tick and works out which tick range still needs
 * fetching for a requested window. ComputeFetchRange compares the first and last cached keys and
 * the stored Span, PointLimit and Strict with the request, returning a padded full range, just the
 * uncovered side, or an empty range.
 */
using System;
using System.Collections.Generic;
using Seldevel.Model;
using Collectors;

namespace App.Archive {

public class BucketSeries {
	public TimeSpan Span {
		get { return this.span; }
		set { this.span = value; }
	}

	public int PointLimit {
		get { return this.pointLimit; }
		set { this.pointLimit = value; }
	}

	public bool Strict {
		get { return this.strict; }
		set { this.strict = value; }
	}

	public bool Compact {
		get { return this.compact; }
		set { this.compact = value; }
	}

	/// <summary>
	/// Returns long.MinValue when no bucket is held, which ComputeFetchRange reads as an empty
	/// cache.
	/// </summary>
	public long Earliest {
		get {
			if (this.buckets.Count <= 0) {
				return long.MinValue;
			}
			return this.buckets.Keys[0];
		}
	}

	public long Latest {
		get {
			if (this.buckets.Count <= 0) {
				return long.MinValue;
			}
			return this.buckets.Keys[this.buckets.Count - 1];
		}
	}

	public FocusRange ComputeFetchRange(TimeSpan span, int pointLimit, bool strict, bool compact, DateTime start, DateTime end, DateTime limitStart, DateTime limitEnd, long bucketTicks) {
		long startTicks = global::A.BucketTime.BucketStart(start, bucketTicks).Ticks;
		long endTicks = global::A.BucketTime.BucketStart(end, bucketTicks).Ticks;
		TimeSpan timeSpan = end - start;
		int sliceCount = BucketSeries.DefaultSliceCount;
		// The padding is a fifth of the window, rounded down to whole buckets: a 7-hour window
		// with 1-hour buckets gives 1.4 hours, trimmed to 1 hour.
		long margin = timeSpan.Ticks / sliceCount;
		if (bucketTicks > 0L) {
			margin -= margin % bucketTicks;
		}
		FocusRange result = new FocusRange();
		if (this.Earliest == long.MinValue) {
			result.SetStart(startTicks - margin);
			result.SetEnd(endTicks + margin);
		} else if (span != this.Span || pointLimit != this.PointLimit || strict != this.Strict) {
			result.SetStart(startTicks - margin);
			result.SetEnd(endTicks + margin);
		} else if (start.Ticks - bucketTicks < this.Earliest && this.Earliest > limitStart.Ticks && end.Ticks > this.Latest && this.Latest < limitEnd.Ticks) { //もしきつい場合
			result.SetStart(startTicks - margin);
			result.SetEnd(endTicks + margin);
		} else if (start.Ticks - bucketTicks < this.Earliest && this.Earliest > limitStart.Ticks) { //"左に空いてて、右は空いてない"場合
			result.SetStart(startTicks - margin);
			result.SetEnd(this.Earliest);
		} else if (end.Ticks > this.Latest && this.Latest < limitEnd.Ticks) { //"右に空いてて、左は空いてない"場合
			// Starts one bucket after Latest so that the last held bucket is not fetched again.
			result.SetStart(this.Latest + bucketTicks);
			result.SetEnd(endTicks + margin);
		} else {
			return FocusRange.Empty();
		}
		// A zero-width range counts as nothing to fetch.
		if (result.GetEnd() == result.GetStart()) {
			return FocusRange.Empty();
		}
		return result;
	}

	public void Clear() {
		// Holds the list's own lock while it is emptied.
		lock (this.buckets) {
			this.buckets.Clear();
		}
	}

	public SortedList<long, IDataPointBucket> buckets = new SortedList<long, IDataPointBucket>();

	private TimeSpan span;

	private int pointLimit;

	private bool strict;

	private bool compact;

	public const int DefaultSliceCount = 5;
}

}
