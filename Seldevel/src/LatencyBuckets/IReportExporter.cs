/*
 * Renders a source string to bytes under a license, with limit defaulting to -1.
 */
using System.Threading.Tasks;
using Seldevel.Licensing;

namespace LatencyBuckets
{
	public interface IReportExporter
	{
		Task<byte[]> RenderToBytes(string source, ILicense license, int limit = -1);
	}
}
