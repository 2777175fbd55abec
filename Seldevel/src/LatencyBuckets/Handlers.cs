/*
 * Delegate signatures for exception bundles, string notices, key/value pairs and summary changes.
 * Per-host progress comes either as a float value or as a long count, and a column formatter turns
 * a column and archive entry into a string.
 */
using Seldevel.ExceptionManagement;
using Seldevel.Model;

namespace LatencyBuckets
{
	public delegate void ExceptionReportHandler(ExceptionBundle bundle);

	public delegate void StringNoticeHandler(string notice);

	public delegate string ColumnFormatter(Seldevel.Persistence.Sqlite.ColumnSpec column, App.Archive.ArchiveEntry entry);

	public delegate void ProgressValueHandler(CloudSessions.Host source, float value);

	public delegate void KeyValueHandler(string key, string value);

	public delegate void ProgressCountHandler(CloudSessions.Host source, long count);

	public delegate void SummaryChangedHandler(ISummaryChangedEventArgs args);
}
