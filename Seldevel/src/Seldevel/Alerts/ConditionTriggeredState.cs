/*
 * Pass or fail state of an alert condition, and whether it just changed. Fail values are 2 and 3,
 * and the changed states are the odd values.
 */
using System.ComponentModel.DataAnnotations;

namespace Seldevel.Alerts
{
	public enum ConditionTriggeredState
	{
		[Display(Name = "Passing")]
		PassUnchanged = 0,
		[Display(Name = "Started Passing")]
		PassChanged = 1,
		[Display(Name = "Failing")]
		FailUnchanged = 2,
		[Display(Name = "Started Failing")]
		FailChanged = 3
	}
}
