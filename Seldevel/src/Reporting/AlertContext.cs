namespace Reporting
{
	/// <summary>
	/// The context an alert was evaluated in, handed to alert handlers.
	/// </summary>
	public class AlertContext
	{
		public string SessionID { get; set; }
	}
}
