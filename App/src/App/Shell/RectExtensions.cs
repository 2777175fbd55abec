using CoreGraphics;
using Seldevel.Common;

namespace App.Shell
{
	public static class RectExtensions
	{
		public static SeldevelRect ToSeldevelRect(this CGRect rect)
		{
			return new SeldevelRect((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
		}

		/// <summary>
		/// Widens the float fields back to nfloat; a round trip through SeldevelRect loses double
		/// precision.
		/// </summary>
		public static CGRect ToCGRect(this SeldevelRect rect)
		{
			return new CGRect(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}
}
