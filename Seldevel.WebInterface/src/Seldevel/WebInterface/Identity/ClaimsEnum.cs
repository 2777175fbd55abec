namespace Seldevel.WebInterface.Identity
{
    /// <summary>
    /// The rights a web user can be given; each is stored as a claim of its name.
    /// </summary>
    public enum ClaimsEnum
    {
        UserManagement,
        CameraManagement,
        NetworkConfiguration,
        LightConfiguration,
        CameraSettings,
        DisplayAccess,
        Calibration
    }
}
