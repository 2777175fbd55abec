/*
 * Returns a float value for a given column definition and key.
 */
using Seldevel.Model;

namespace LatencyBuckets
{
	public interface IColumnValueProvider
	{
		float GetColumnValue(ColumnDef column, string key);
	}
}
