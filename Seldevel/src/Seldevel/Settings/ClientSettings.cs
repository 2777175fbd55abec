using System;

namespace Seldevel.Settings
{
	/// <summary>
	/// Settings kept for the client side; the core reads none of its values; the web
	/// interface reads General.
	/// </summary>
	public class ClientSettings : SettingsBase
	{
		[Setting]
		public GeneralSettings General { get; set; }

		/// <summary>
		/// Seconds the welcome screen holds off closing; 0 shows it without a wait.
		/// </summary>
		[Setting(0)]
		public int ShowWelcomeScreen { get; set; }

		/// <summary>
		/// The maintenance reminder stays hidden until then.
		/// </summary>
		[Setting]
		public DateTime HideMaintReminderTill { get; set; }

		[Setting(false)]
		public bool MinimizeWhenWindowClosed { get; set; }

		public ClientSettings()
		{
			General = new GeneralSettings();
		}
	}
}
