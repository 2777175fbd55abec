/*
 * Asynchronously loads a renderable image for a render request.
 */
using System.Threading.Tasks;

namespace LatencyBuckets
{
	public interface IDocumentLoader
	{
		Task<IRenderableImage> LoadAsync(Reporting.RenderRequest request);
	}
}
