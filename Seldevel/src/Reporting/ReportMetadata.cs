namespace Reporting
{
	/// <summary>
	/// Metadata sent with an uploaded report (ReportBase); nothing reads members of it yet.
	/// </summary>
	public class ReportMetadata
	{
	}
}
