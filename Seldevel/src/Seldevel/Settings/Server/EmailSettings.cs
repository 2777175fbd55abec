namespace Seldevel.Settings.Server
{
	/// <summary>
	/// A group of the server settings; the code reads none of its values yet.
	/// </summary>
	public class EmailSettings : SettingsBase
	{
	}
}
