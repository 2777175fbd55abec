/*
 * Wraps a single OpenSquadResultStatus value in a plain get and set property with no validation.
 */
namespace Seldevel.Controller
{
	[Remoting.ConstructClass(Remoting.ConstructType.Serializable)]
	public class OpenSquadResult : IOpenSquadResult
	{
		private OpenSquadResultStatus status;

		public OpenSquadResultStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}
	}
}
