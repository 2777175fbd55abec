using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Collectors;
using LatencyBuckets;

namespace CloudSessions
{
	/// <summary>
	/// This machine as the engine names it: its user, its agent name and ID, and the platform, OS
	/// and build an export is marked with.
	/// </summary>
	internal class LocalAgent
	{
		/// <summary>
		/// The two texts of an export's header: the OS (title) and the build (subtitle).
		/// </summary>
		internal class ExportHeaderText
		{
			public string GetTitle()
			{
				return RuntimeInformation.OSDescription;
			}

			public string GetSubtitle()
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		public string GetUserName()
		{
			return Environment.UserName;
		}

		public string GetAgentName()
		{
			return Environment.MachineName;
		}

		/// <summary>
		/// Stays the same on this machine: made from its name.
		/// </summary>
		public string GetControllerUniqueID()
		{
			return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();
		}

		/// <summary>
		/// The platform kind an export is marked with, numbered as ProductOS.
		/// </summary>
		public StatisticKind GetExportPlatform()
		{
			return (StatisticKind)PlatformProvider.GetCurrent().GetProductOS();
		}

		public ExportHeaderText GetExportHeader()
		{
			return new ExportHeaderText();
		}
	}
}
