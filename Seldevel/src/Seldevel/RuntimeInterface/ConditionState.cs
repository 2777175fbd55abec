namespace Seldevel.RuntimeInterface
{
	/// <summary>
	/// The state an alert condition reports to its actions.
	/// </summary>
	public enum ConditionState
	{
		Healthy,
		Failing
	}
}
