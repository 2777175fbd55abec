/*
 * Exposes one event for server exceptions, typed as LatencyBuckets.ExceptionReportHandler.
 */
namespace Seldevel.ExceptionManagement
{
    public interface IBoundaryExceptionService
    {
        event LatencyBuckets.ExceptionReportHandler StrandedServerException;
    }
}
