/*
 * Describes a claim by a display label and a stored string. The constants name the stored strings
 * for each management area.
 */
namespace Seldevel.WebInterface.Identity
{
    public class WebClaimDefinition
    {
        public const string TARGET_MANAGEMENT_CLAIM = "TargetManagement";
        public const string SUMMARY_MANAGEMENT_CLAIM = "SummaryManagement";
        public const string USER_MANAGEMENT_CLAIM = "UserManagement";
        public const string SETTINGS_MANAGEMENT_CLAIM = "SettingsManagement";
        public const string ALERTS_MANAGEMENT_CLAIM = "AlertsManagement";
        public const string CLOUDCONNECT_MANAGEMENT_CLAIM = "CloudConnectManagement";
        public const string SESSIONS_MANAGEMENT_CLAIM = "SessionManagement";

        public string DisplayString;
        /// <summary>
        /// Kept separate from DisplayString so the label shown to users can differ from the
        /// persisted value.
        /// </summary>
        public string StorageString;
    }
}
