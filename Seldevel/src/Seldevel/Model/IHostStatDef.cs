using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// A statistic that can be computed per host, known by its ID and its name.
	/// </summary>
	[Contract(1)]
	public interface IHostStatDef
	{
		[Member(1)]
		int StatDefID { get; set; }

		[Member(2)]
		string Name { get; set; }
	}
}
