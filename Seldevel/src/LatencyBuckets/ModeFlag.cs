/*
 * Two-member enum whose members carry only the values 0 and 1.
 */
namespace LatencyBuckets
{
	public enum ModeFlag
	{
		Mode0 = 0,
		Mode1 = 1
	}
}
