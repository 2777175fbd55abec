namespace LocalizationResources
{
    /// <summary>
    /// The app's resource texts: each message is its own key, each format string formats its
    /// argument.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Each key's value is its own name through nameof, so renaming a constant also changes the
        /// key it looks up.
        /// </summary>
        public const string DialogOkayButton = nameof(DialogOkayButton);
        public const string DialogCancelButton = nameof(DialogCancelButton);
        public const string DnsCancelLookup = nameof(DnsCancelLookup);
        public const string DnsLookingUpMessage = nameof(DnsLookingUpMessage);
        public const string DnsLookingUpTitle = nameof(DnsLookingUpTitle);
        public const string FreeLimitationSimultaneousTargets = nameof(FreeLimitationSimultaneousTargets);
        public const string FreeTimegraphLimitation = nameof(FreeTimegraphLimitation);
        public const string ImageExportDialogTitle = nameof(ImageExportDialogTitle);
        /// <summary>
        /// This is the only format string here. "{0}" gives back its one argument as it is, and
        /// formatting it with no argument throws a FormatException.
        /// </summary>
        public const string ImageExportWatermark = "{0}";
        public const string LicenseEntryKeycodeRequired = nameof(LicenseEntryKeycodeRequired);
        public const string LicenseEntryUsernameRequired = nameof(LicenseEntryUsernameRequired);
        public const string LicenseServerCheckRequired = nameof(LicenseServerCheckRequired);
        public const string StandardLimitationSimultaneousTargets = nameof(StandardLimitationSimultaneousTargets);
        public const string TimeGraphHistoryAnalysisNag = nameof(TimeGraphHistoryAnalysisNag);
    }
}
