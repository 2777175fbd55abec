using System.Collections.Generic;
using System.Linq;
using Seldevel.Model;
using Seldevel.Settings;
using WindowSupport;

namespace App.Shell
{
	/// <summary>
	/// What a new collector is created from: its target and, when one is chosen, its configuration.
	/// </summary>
	public class CollectorModel
	{
		public string Target { get; set; }
		public IBaseConfiguration Configuration { get; set; }

		public static CollectorModel Create()
		{
			return new CollectorModel();
		}
	}

	/// <summary>
	/// The summary selected for the whole app.
	/// </summary>
	public class SummarySelection
	{
		private static readonly SummarySelection instance = new SummarySelection();

		public static SummarySelection Instance()
		{
			return instance;
		}

		public ISummary SelectedGlobal { get; set; }
	}

	/// <summary>
	/// Opens summaries in windows.
	/// </summary>
	public class SummaryOpener
	{
		private static readonly SummaryOpener instance = new SummaryOpener();

		public static SummaryOpener Instance()
		{
			return instance;
		}

		public async void Open(string summaryID)
		{
			var window = await AppDelegate.OpenSummaryWindowAsync(null);
			window.ShowSummary(summaryID);
		}
	}

	public static class NDK
	{
		public const string IPAddress = nameof(IPAddress);
	}

	public static class Keys
	{
		public const string ExternalConfigurationFile = nameof(ExternalConfigurationFile);
	}

	public enum SourceType
	{
		Internal
	}

	public enum ColorSchemeName
	{
		Light,
		Dark
	}

	public enum InfoMessage
	{
		RestoreSettingsBackupHasBeenDetected
	}

	public enum ImportOperationResults
	{
		AsCSV,
		AsExcelWorkbook,
		AsPlainText,
		AsSeldevelData,
		AsConfigurationPackage,
		AsSeldevelSources,
		AsAccount,
		AsWebCredentials
	}

	/// <summary>
	/// Checks trace configurations against the engine's: one result per item, failing when the
	/// engine no longer has the configuration.
	/// </summary>
	public static class AllConfigurations
	{
		public class Result
		{
			private readonly bool valid;
			private readonly string message;

			public Result(bool valid, string message)
			{
				this.valid = valid;
				this.message = message;
			}

			public bool IsValid()
			{
				return valid;
			}

			public string ErrorMessage()
			{
				return message;
			}
		}

		public static List<Result> ValidateItems(params TraceIntervalItem[] items)
		{
			return items.Select(item => new Result(AppDelegate.GetPingServer().GetConfiguration(item.Configuration.ID) != null, item.Configuration.Name)).ToList();
		}
	}
}
