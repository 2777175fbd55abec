// Stand-in for the macOS CoreGraphics framework: plain geometry values; a context draws nothing.
using System;

namespace CoreGraphics
{
	public struct CGPoint
	{
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }

		public nfloat X { get; set; }
		public nfloat Y { get; set; }
	}

	public struct CGSize
	{
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }

		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
	}

	public struct CGRect
	{
		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { X = x; Y = y; Width = width; Height = height; }

		public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }

		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
		public nfloat Right => X + Width;
		public nfloat Bottom => Y + Height;
		public CGPoint Location => new CGPoint(X, Y);

		public void Inflate(nfloat x, nfloat y)
		{
			X -= x;
			Y -= y;
			Width += x + x;
			Height += y + y;
		}
	}

	public static class RectangleFExtensions
	{
		public static nfloat GetMidX(this CGRect rect) => rect.X + rect.Width / 2;
	}

	public struct CGAffineTransform
	{
		/// <summary>
		/// The arguments are dropped here, while the real struct keeps all six values.
		/// </summary>
		public CGAffineTransform(nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0)
		{
		}
	}

	public class CGColor
	{
	}

	public class CGContext
	{
		public void SetFillColor(CGColor color) { }
		public void FillRect(CGRect rect) { }
		public void ConcatCTM(CGAffineTransform transform) { }
		public void SaveState() { }
		public void RestoreState() { }
		public void TranslateCTM(nfloat tx, nfloat ty) { }
	}
}
