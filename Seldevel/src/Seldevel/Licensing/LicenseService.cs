using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LicenseServer;

namespace Seldevel.Licensing
{
    /// <summary>
    /// Checks keys with the license server and applies licenses. It starts as an unlicensed install
    /// (Free, no key); a key the server refuses is never applied, and no license runs in a mode its
    /// edition does not entitle.
    /// </summary>
    public class LicenseService : ILicenseService
    {
        private readonly LicenseServerClient server = new LicenseServerClient();
        private readonly Dictionary<string, License> licenses = new Dictionary<string, License>();
        private License current;
        private Tuple<string, LicenseStatusMode> onRestart;

        public LicenseService()
        {
            current = Add(new License(this, null, null, null, LicenseStatusMode.Free));
        }

        public event b.LicenseChangedHandler LicenseApplied;
        public event b.LicenseChangedHandler RemoteLicenseApplied;

        /// <summary>
        /// A key's form is known only to the license server, so any key that is not blank goes on
        /// to it.
        /// </summary>
        public bool CanApplyLicenseKey(string licenseKey, out b.ParsedLicenseKey parsedKey, out string error)
        {
            parsedKey = null;
            error = null;
            if (string.IsNullOrWhiteSpace(licenseKey))
            {
                error = InvalidReason.InvalidKeyString.ToString();
                return false;
            }
            parsedKey = new b.ParsedLicenseKey();
            return true;
        }

        /// <summary>
        /// The start's license check: applies a license queued for the restart, then gives the
        /// current one.
        /// </summary>
        public ILicense ValidateLicense()
        {
            Tuple<string, LicenseStatusMode> queued = onRestart;
            onRestart = null;
            if (queued != null)
                ApplyLicense(queued.Item1, queued.Item2);
            return current;
        }

        public Task<ILicense> ValidateLicenseKey(string licenseKey, string username, string email, string overuseOverride)
        {
            License license = Add(new License(this, licenseKey, username, email, LicenseStatusMode.Free));
            return Check(license, server.CheckKey(licenseKey, username, email, overuseOverride));
        }

        public Task<ILicense> HandlePowerUpUrl(Uri uri)
        {
            return Check(Add(new License(this, null, null, null, LicenseStatusMode.Free)), server.CheckPowerUpUrl(uri));
        }

        /// <summary>
        /// A license the server refused is not applied. Otherwise it runs in the given mode when
        /// that is Free or its own edition, else in Free, and becomes the current license.
        /// </summary>
        public void ApplyLicense(string licenseID, LicenseStatusMode effectiveMode)
        {
            License license;
            lock (licenses)
                license = licenses[licenseID];
            if (!license.IsOK || license.Locked)
                return;
            license.Status = effectiveMode == license.f() ? effectiveMode : LicenseStatusMode.Free;
            current = license;
            LicenseApplied?.Invoke(license);
        }

        public void ContinueOveruse(string licenseID)
        {
            RefreshFromServer(licenseID);
        }

        /// <summary>
        /// Checks the license's key with the server again; an install without a key has nothing
        /// to check.
        /// </summary>
        public void RefreshFromServer(string licenseID)
        {
            License license;
            lock (licenses)
                license = licenses[licenseID];
            if (license.LicenseKeyCode != null)
                Check(license, server.CheckKey(license.LicenseKeyCode, license.Username, license.T(), null)).GetAwaiter().GetResult();
        }

        public ILicense ChangeEffectiveMode(LicenseStatusMode mode)
        {
            ApplyLicense(current.ID, mode);
            return current;
        }

        public void ApplyLicenseOnRestart(string licenseID, LicenseStatusMode mode)
        {
            onRestart = Tuple.Create(licenseID, mode);
        }

        public ILicense GetCurrent()
        {
            return current;
        }

        /// <summary>
        /// Bundle values come from the license server, which supplied none.
        /// </summary>
        public string[] GetDebugInfo(bool incBundleValues, bool includeKey)
        {
            License license = current;
            var info = new List<string>
            {
                nameof(license.Status) + ": " + license.Status,
                nameof(license.Entitled) + ": " + license.Entitled,
                nameof(license.Reason) + ": " + license.Reason,
                nameof(license.Username) + ": " + license.Username
            };
            if (includeKey)
                info.Add(nameof(license.LicenseKeyCode) + ": " + license.LicenseKeyCode);
            return info.ToArray();
        }

        private License Add(License license)
        {
            lock (licenses)
                licenses[license.ID] = license;
            return license;
        }

        private static async Task<ILicense> Check(License license, Task<bool> serverCheck)
        {
            if (!await serverCheck)
                license.Reason = InvalidReason.KeyNotOK;
            return license;
        }
    }
}
