using Remoting;

namespace Seldevel.Settings
{
	/// <summary>
	/// A selectable trace configuration, known by its ID and shown by its name.
	/// </summary>
	[Contract(1)]
	public interface IBaseConfiguration
	{
		[Member(1)]
		string ID { get; set; }

		[Member(2)]
		string Name { get; set; }
	}
}
