namespace Seldevel.Alerts
{
	/// <summary>
	/// Which reports of a condition's state reach an action.
	/// </summary>
	public enum ConditionStateTrigger
	{
		AlwaysNotifyAction
	}
}
