namespace Seldevel.Settings
{
	/// <summary>
	/// The general part of the client settings; no caller reads a value of it yet.
	/// </summary>
	public class GeneralSettings : SettingsBase
	{
		public static GeneralSettings GetDefaults()
		{
			return new GeneralSettings();
		}
	}
}
