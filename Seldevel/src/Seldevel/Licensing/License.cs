namespace Seldevel.Licensing
{
    /// <summary>
    /// A license as the license service holds it: the key and user details it was checked with,
    /// the edition it entitles (f()) and the mode it runs in (Status). Only the license server
    /// grants an edition; a license it did not grant is entitled to Free alone.
    /// </summary>
    public class License : ILicense
    {
        private readonly LicenseService service;
        private readonly LicenseStatusMode licensedMode;
        private readonly string email;

        internal License(LicenseService service, string keyCode, string username, string email, LicenseStatusMode licensedMode)
        {
            this.service = service;
            this.licensedMode = licensedMode;
            this.email = email;
            LicenseKeyCode = keyCode;
            Username = username;
            Status = LicenseStatusMode.Free;
            ID = System.Guid.NewGuid().ToString();
        }

        internal string ID { get; }

        internal InvalidReason Reason { get; set; }

        internal bool Locked { get; private set; }

        public string Username { get; }

        public string LicenseKeyCode { get; }

        public LicenseStatusMode Status { get; internal set; }

        public bool Entitled => licensedMode != LicenseStatusMode.Free;

        public bool IsOK => Reason == InvalidReason.None;

        public LicenseStatusMode f() => licensedMode;

        public string T() => email;

        /// <summary>
        /// The license server sent no message.
        /// </summary>
        public LicenseServerMessage G() => null;

        public void Apply(LicenseStatusMode effectiveMode) => service.ApplyLicense(ID, effectiveMode);

        public void ContinueOveruse() => service.ContinueOveruse(ID);

        public void RefreshFromServer() => service.RefreshFromServer(ID);

        /// <summary>
        /// The license server supplied no flags or values.
        /// </summary>
        public bool HasServerFlag(string FlagName) => false;

        public string ServerValue(string ParamName) => null;

        /// <summary>
        /// A locked license keeps its mode.
        /// </summary>
        public void LockLicense() => Locked = true;

        public bool IsFreeMode() => Status == LicenseStatusMode.Free;

        public bool IsStdMode() => Status == LicenseStatusMode.Standard;

        public bool IsProMode() => Status == LicenseStatusMode.Professional;

        public bool IsSidekickMode() => Status == LicenseStatusMode.Sidekick;

        /// <summary>
        /// The engine's own condition for cloud provisioning (CloudConnectService.Sentinels.cs).
        /// </summary>
        public bool IsCloudConnectEnabled() => Entitled && IsOK;

        public bool IsMaintenanceActive() => Entitled && IsOK;

        public void Dispose()
        {
        }
    }
}
