namespace Collectors
{
	/// <summary>
	/// Base of the arguments of an update notice.
	/// </summary>
	public class UpdateEventArgs
	{
	}

	/// <summary>
	/// Base of the arguments of a deactivation notice.
	/// </summary>
	public class DeactivationEventArgs
	{
	}

	/// <summary>
	/// Base of the arguments of a progress notice.
	/// </summary>
	public class ProgressEventArgs
	{
	}

	/// <summary>
	/// Base of the arguments of a support ticket request.
	/// </summary>
	public class SupportTicketArgsBase
	{
	}
}
