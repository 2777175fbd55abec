/*
 * Contract for licensing. It validates keys or power-up links asynchronously, applies, refreshes
 * or continues a license by its ID, changes the effective mode and returns the current ILicense.
 */
using System;
using System.Threading.Tasks;

namespace Seldevel.Licensing
{
    public interface ILicenseService
    {
        event b.LicenseChangedHandler LicenseApplied;
        event b.LicenseChangedHandler RemoteLicenseApplied;

        /// <summary>
        /// Out parameters must be assigned on every return, so parsedKey and error are both set
        /// whether the call returns true or false.
        /// </summary>
        bool CanApplyLicenseKey(string licenseKey, out b.ParsedLicenseKey parsedKey, out string error);

        ILicense ValidateLicense();

        Task<ILicense> ValidateLicenseKey(string licenseKey, string username, string email, string overuseOverride);

        Task<ILicense> HandlePowerUpUrl(Uri uri);

        void ApplyLicense(string licenseID, LicenseStatusMode effectiveMode);

        void ContinueOveruse(string licenseID);

        void RefreshFromServer(string licenseID);

        ILicense ChangeEffectiveMode(LicenseStatusMode mode);

        void ApplyLicenseOnRestart(string licenseID, LicenseStatusMode mode);

        ILicense GetCurrent();

        string[] GetDebugInfo(bool incBundleValues, bool includeKey);
    }
}
