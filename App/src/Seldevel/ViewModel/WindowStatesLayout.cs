using System.Collections.Generic;
using Seldevel.Common;
using Seldevel.Controller;

namespace Seldevel.ViewModel
{
	/// <summary>
	/// The windows of a workspace as saved with its squad: trace windows and summary windows.
	/// </summary>
	public class WindowStatesLayout
	{
		public TraceWindowDetails[] TraceWindows { get; set; } = new TraceWindowDetails[0];
		public SummaryWindowDetails[] SummaryWindows { get; set; } = new SummaryWindowDetails[0];
	}

	/// <summary>
	/// A trace window's saved state: the session it shows (UniqueID) and its frame.
	/// </summary>
	public class TraceWindowDetails
	{
		public string UniqueID { get; set; }
		public SeldevelRect Anchor { get; set; }
	}

	/// <summary>
	/// A summary window's saved state: the summary it shows, its rows and its frame.
	/// </summary>
	public class SummaryWindowDetails
	{
		public string UniqueID { get; set; }
		public string Name { get; set; }
		public bool UseGallery { get; set; }
		public int GalleryType { get; set; }
		public string PhysicalSessionId { get; set; }
		public List<PRTableViewRowDetails> Rows { get; set; } = new List<PRTableViewRowDetails>();
		public SeldevelRect Anchor { get; set; }
		public int Port { get; set; }
	}

	/// <summary>
	/// One row of a summary window: a target and the collector that traces it.
	/// </summary>
	public class PRTableViewRowDetails
	{
		public string Target { get; set; }
		public string UniqueID { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public ICollector Collector { get; set; }
		public string WorkSpace { get; set; }
	}
}
