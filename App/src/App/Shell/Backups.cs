using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Seldevel.Settings;

namespace App.Shell
{
	/// <summary>
	/// Keeps a copy of the app's log files with its backups.
	/// </summary>
	public static class LogsCollector
	{
		public static Task Collect(Action<int, int> progress, TimeSpan timeout)
		{
			return Task.Run(() =>
			{
				string folder = AppFolders.DataFolder();
				string[] logs = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.log") : new string[0];
				for (int i = 0; i < logs.Length; i++)
				{
					File.Copy(logs[i], AppFolders.BackupFile(Path.GetFileName(logs[i])), true);
					progress(i + 1, logs.Length);
				}
			}, new CancellationTokenSource(timeout).Token);
		}
	}

	/// <summary>
	/// Writes the engine's trace configurations, up to the given number, as a CSV spreadsheet
	/// with the backups.
	/// </summary>
	public static class SpreadsheetConfigurationExporter
	{
		public static void ExportAll(Action<int, int> progress, int maximum)
		{
			IBaseConfiguration[] configurations = AppDelegate.GetPingServer().GetConfigurations().Take(maximum).ToArray();
			using (var writer = new StreamWriter(AppFolders.BackupFile(".csv")))
			{
				for (int i = 0; i < configurations.Length; i++)
				{
					writer.WriteLine(Csv(configurations[i].ID) + "," + Csv(configurations[i].Name));
					progress(i + 1, configurations.Length);
				}
			}
		}

		private static string Csv(string value)
		{
			return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
