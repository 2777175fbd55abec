namespace Seldevel.Alerts
{
	/// <summary>
	/// The condition an alert tests; handed to alert handlers together with the alert.
	/// </summary>
	public class AlertCondition
	{
	}
}
