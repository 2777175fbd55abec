// Stand-in for the macOS CoreText framework: a font is only a name and a size.
using System;

namespace CoreText
{
	public class CTFont
	{
		public CTFont(string name, nfloat size)
		{
		}
	}
}
