/*
 * Seven-member enum numbered consecutively from 0 to 6.
 */
namespace LatencyBuckets
{
	public enum StatisticKind
	{
		Kind0 = 0,
		Kind1 = 1,
		Kind2 = 2,
		Kind3 = 3,
		Kind4 = 4,
		Kind5 = 5,
		Kind6 = 6
	}
}
