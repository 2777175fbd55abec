using System.Collections.Generic;

namespace LicenseCore
{
	/// <summary>
	/// What a window shows: its target field and, for a summary window, the summary's details.
	/// </summary>
	public class WindowTarget
	{
		private readonly TargetBox box = new TargetBox();

		public Seldevel.ViewModel.SummaryWindowDetails SummaryDetails { get; set; }

		public TargetBox GetTargetBox()
		{
			return box;
		}
	}

	/// <summary>
	/// A target field with the target history as its choices; with no choice selected it gives
	/// the text typed.
	/// </summary>
	public class TargetBox
	{
		private string text = string.Empty;

		public nint SelectedIndex { get; set; } = -1;

		public DisplayProperties Properties { get; } = new DisplayProperties();

		public void SetText(string value)
		{
			text = value ?? string.Empty;
		}

		public string GetTarget(int index)
		{
			List<string> history = global::App.Shell.AppDelegate.GetPlatformSettings()?.TargetHistoryList;
			return history != null && index >= 0 && index < history.Count ? history[index] : text;
		}

		public class DisplayProperties
		{
			public global::App.Shell.ColorSchemeName ColorScheme { get; set; }
		}
	}
}
