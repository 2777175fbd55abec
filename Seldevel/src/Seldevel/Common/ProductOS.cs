/*
 * Operating system kinds, with NotSpecified as the zero default.
 */
namespace Seldevel.Common
{
	public enum ProductOS
	{
		NotSpecified = 0,
		Windows,
		Mac,
		iOS,
		Android
	}
}
