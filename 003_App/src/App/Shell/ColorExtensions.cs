using AppKit;
using c;

namespace App.Shell
{
	public static class ColorExtensions
	{
		public static NSColor ToNSColor(this cU color)
		{
			// Goes through Fm.A's CGColor conversion so both colour paths share one mapping.
			return NSColor.FromCGColor(Fm.A(color));
		}
	}
}
