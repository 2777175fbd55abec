using System;

using Remoting;

namespace Seldevel.Licensing
{
    /// <summary>
    /// Remoting contract for a license; the Is...Mode checks report the effective edition.
    /// </summary>
    [Contract(1)]
    public interface ILicense : IDisposable
    {
        [Member(1)]
        string Username { get; }

        [Member(2)]
        string LicenseKeyCode { get; }

        [Member(3)]
        LicenseStatusMode Status { get; }

        [Member(4)]
        bool Entitled { get; }

        [Member(5)]
        bool IsOK { get; }

        /// <summary>
        /// The edition the license entitles (Status is the mode it runs in).
        /// </summary>
        LicenseStatusMode f();

        /// <summary>
        /// The e-mail address the license was checked with.
        /// </summary>
        string T();

        /// <summary>
        /// The message the license server sent with its answer; null when it sent none.
        /// </summary>
        LicenseServerMessage G();

        /// <summary>
        /// Applies the license with the given effective mode.
        /// </summary>
        void Apply(LicenseStatusMode effectiveMode);

        void ContinueOveruse();

        void RefreshFromServer();

        /// <summary>
        /// Flag and value lookups read data the license server supplied.
        /// </summary>
        bool HasServerFlag(string FlagName);

        string ServerValue(string ParamName);

        void LockLicense();

        bool IsFreeMode();

        bool IsStdMode();

        bool IsProMode();

        bool IsSidekickMode();

        bool IsCloudConnectEnabled();

        bool IsMaintenanceActive();
    }
}
