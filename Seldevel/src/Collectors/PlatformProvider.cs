using System;
using Seldevel.Common;

namespace Collectors
{
	/// <summary>
	/// Facts about the platform the program runs on.
	/// </summary>
	public class PlatformProvider
	{
		private static readonly PlatformProvider current = new PlatformProvider();

		public static PlatformProvider GetCurrent()
		{
			return current;
		}

		/// <summary>
		/// Platforms the enum does not name, such as Linux, give NotSpecified.
		/// </summary>
		public ProductOS GetProductOS()
		{
			if (OperatingSystem.IsWindows())
				return ProductOS.Windows;
			if (OperatingSystem.IsMacOS())
				return ProductOS.Mac;
			if (OperatingSystem.IsIOS())
				return ProductOS.iOS;
			if (OperatingSystem.IsAndroid())
				return ProductOS.Android;
			return ProductOS.NotSpecified;
		}

		/// <summary>
		/// The data folder the session store was opened on.
		/// </summary>
		public string GetDataDirectory()
		{
			return Seldevel.Persistence.Sqlite.SessionStore.DataFolder;
		}
	}
}
