/*
 * A typed IDocumentLoader whose LoadAsync, declared new, hides the base method and yields T.
 */
using System.Threading.Tasks;
using LatencyBuckets;

namespace Seldevel.Persistence.Sqlite
{
	public interface ITypedLoader<T> : IDocumentLoader where T : IRenderableImage
	{
		new Task<T> LoadAsync(Reporting.RenderRequest request);
	}
}
