namespace Seldevel.Alerts
{
	/// <summary>
	/// The condition an alert tests; handed to alert handlers together with the alert. Passed is
	/// its last reported outcome, so a report can tell whether the outcome changed.
	/// </summary>
	public class AlertCondition
	{
		public int ID { get; set; }

		public bool Passed { get; set; } = true;
	}
}
