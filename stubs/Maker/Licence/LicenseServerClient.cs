// Stand-in for the maker's licence server, which checks a licence key (or a power-up link) and
// grants the edition it entitles. That server can't be had here: this stand-in grants nothing and
// refuses every request, so the program runs as an unlicensed install.
using System;
using System.Threading.Tasks;

namespace LicenseServer
{
	public class LicenseServerClient
	{
		/// <summary>
		/// Checks a key with its user details; true would mean the key is granted. Always refused.
		/// </summary>
		public Task<bool> CheckKey(string keyCode, string username, string email, string overuseOverride)
		{
			return Task.FromResult(false);
		}

		/// <summary>
		/// Checks a power-up link; always refused.
		/// </summary>
		public Task<bool> CheckPowerUpUrl(Uri uri)
		{
			return Task.FromResult(false);
		}
	}
}
