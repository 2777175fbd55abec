namespace Seldevel.Settings.Server
{
	/// <summary>
	/// Settings of the built-in web server. Port and SecurePort must differ, since both listeners
	/// are bound at once when HTTPS is enabled.
	/// </summary>
	public class WebServerSettings : SettingsBase
	{
		[Setting(8080)]
		public int Port { get; set; }

		[Setting(8443)]
		public int SecurePort { get; set; }

		[Setting(false)]
		public bool EnableHTTPS { get; set; }

		[Setting(false)]
		public bool ForceHTTPS { get; set; }

		[Setting]
		public string CertificatePath { get; set; }

		[Setting]
		public string CertificatePassword { get; set; }

		[Setting(false)]
		public bool UseLetsEncrypt { get; set; }

		[Setting]
		public string LetsEncryptEmailAddress { get; set; }

		[Setting]
		public string LetsEncryptDomain { get; set; }

		[Setting(false)]
		public bool Authenticate { get; set; }

		[Setting]
		public string Username { get; set; }

		[Setting]
		public string Password { get; set; }
	}
}
