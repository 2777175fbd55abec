using AppKit;
using c;

namespace App.Shell
{
	public static class ColorExtensions
	{
		public static NSColor ToNSColor(this HsbaColor color)
		{
			// Goes through ColorConversion.ToCGColor so both colour paths share one mapping.
			return NSColor.FromCGColor(ColorConversion.ToCGColor(color));
		}
	}
}
