// Stand-in for the macOS CoreAnimation framework: a layer renders nothing.
using CoreGraphics;

namespace CoreAnimation
{
	public class CALayer
	{
		public void RenderInContext(CGContext ctx)
		{
		}
	}
}
