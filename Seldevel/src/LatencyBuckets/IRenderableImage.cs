/*
 * Extends the NGraphics IImage with a transparency toggle and saving to a stream.
 */
using System.IO;
using NGraphics;

namespace LatencyBuckets
{
	public interface IRenderableImage : IImage
	{
		void SetTransparent(bool transparent);
		void Save(Stream stream);
	}
}
