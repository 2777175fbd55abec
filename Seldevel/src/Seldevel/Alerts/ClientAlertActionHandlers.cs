namespace Seldevel.Alerts
{
	/// <summary>
	/// Both delegates take the same arguments, so one handler method fits either.
	/// </summary>
	public delegate void ClientAlertActionFiredHandler(IClientAlertActionEventArgs args);

	public delegate void ClientAlertActionTestedHandler(IClientAlertActionEventArgs args);
}
