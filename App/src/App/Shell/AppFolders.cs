using System;
using System.IO;
using Foundation;

namespace App.Shell
{
	/// <summary>
	/// The app's folders: its data and settings folder in the user's application data, named
	/// after the bundle.
	/// </summary>
	public static class AppFolders
	{
		public static string DataFolder()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), NSBundle.MainBundle.BundleIdentifier);
		}

		/// <summary>
		/// The backup file kept for one file extension; each backup replaces the last.
		/// </summary>
		public static string BackupFile(string extension)
		{
			return Path.Combine(DataFolder(), "Fq" + extension);
		}
	}
}
