using System;
using Newtonsoft.Json;

namespace Seldevel.ExceptionManagement
{
	/// <summary>
	/// An exception report as stored with a session: the time it occurred, kept as JSON.
	/// </summary>
	public class ExceptionBundle
	{
		public DateTime DateTimeOccured { get; set; }

		/// <summary>
		/// The id the cloud hub knows the bundle by.
		/// </summary>
		public long CloudID { get; set; }

		public string ToJson(Formatting formatting)
		{
			return JsonConvert.SerializeObject(this, formatting);
		}
	}
}
