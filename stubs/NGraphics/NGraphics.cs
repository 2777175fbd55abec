// Stand-in for the NGraphics renderer: a canvas records nothing, and its image saved as PNG is a
// blank (transparent) image of the canvas's size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace NGraphics
{
	public struct Size
	{
		public double Width;
		public double Height;

		public Size(double width, double height)
		{
			Width = width;
			Height = height;
		}
	}

	public interface IImage
	{
		void SaveAsPng(Stream stream);
	}

	public interface IImageCanvas
	{
		IImage GetImage();
	}

	public interface IPlatform
	{
		IImageCanvas CreateImageCanvas(Size size, double scale = 1.0, bool transparency = true);
	}

	public static class Platforms
	{
		public static IPlatform Current { get; } = new BlankPlatform();

		sealed class BlankPlatform : IPlatform
		{
			public IImageCanvas CreateImageCanvas(Size size, double scale = 1.0, bool transparency = true)
			{
				// transparency is ignored here, so the image is always RGBA with zero alpha,
				// unlike NGraphics, which gives an opaque image when it is false.
				return new BlankCanvas(new Size(size.Width * scale, size.Height * scale));
			}
		}
	}

	public static class CanvasEx
	{
		public static void Scale(this IImageCanvas canvas, double scale)
		{
		}
	}

	sealed class BlankCanvas : IImageCanvas, IImage
	{
		readonly int width, height;

		public BlankCanvas(Size size)
		{
			// PNG needs at least one pixel each way.
			width = Math.Max(1, (int)Math.Ceiling(size.Width));
			height = Math.Max(1, (int)Math.Ceiling(size.Height));
		}

		public IImage GetImage() => this;

		/// <summary>Signature, IHDR (8-bit RGBA), IDAT of all-zero rows, IEND.</summary>
		public void SaveAsPng(Stream stream)
		{
			stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(stream, "IHDR", header);
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++)
					z.Write(row);
			}
			WriteChunk(stream, "IDAT", data.ToArray());
			WriteChunk(stream, "IEND", new byte[0]);
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length - 4; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(chunk, chunk.Length - 4, (int)~crc);
			stream.Write(chunk);
		}

		static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
