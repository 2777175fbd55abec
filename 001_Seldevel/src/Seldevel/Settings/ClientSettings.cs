namespace Seldevel.Settings
{
	/// <summary>
	/// Settings kept for the client side; the core reads none of its values.
	/// </summary>
	public class ClientSettings : SettingsBase
	{
	}
}
