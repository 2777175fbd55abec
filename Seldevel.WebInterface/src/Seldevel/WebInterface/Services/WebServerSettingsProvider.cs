/*
 * Holds the current WebServerSettings; UpdateSettings replaces the whole object, so code reading
 * Settings gets the new object on its next access.
 */
using Seldevel.Settings.Server;

namespace Seldevel.WebInterface.Services
{
	public class WebServerSettingsProvider
	{
		//this gets initialized and replaced at startup
		private WebServerSettings _settings;

		public WebServerSettings Settings => _settings;

		public WebServerSettingsProvider(WebServerSettings settings)
		{
			_settings = settings;
		}

		public void UpdateSettings(WebServerSettings settings)
		{
			_settings = settings;
		}
	}
}
