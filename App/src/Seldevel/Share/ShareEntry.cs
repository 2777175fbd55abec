using System;

namespace Seldevel.Share
{
	/// <summary>
	/// A shared trace as listed in the share menu.
	/// </summary>
	public class ShareEntry
	{
		public string Target { get; set; }
		public DateTime DisplayDate { get; set; }
	}
}
