namespace Seldevel.Alerts
{
	/// <summary>
	/// An alert as its actions see it.
	/// </summary>
	public class Alert
	{
		public int ID { get; set; }

		public string Name { get; set; }
	}
}
