namespace Seldevel.WebInterface.Utils
{
    /// <summary>
    /// Names shared by the authentication code: the API path that CustomAuthorizationMiddleware
    /// guards, the scheme it falls back to, and the identity and claims of the root user.
    /// </summary>
    public static class Constants
    {
        public const string AUTHAPIROUTEPREFIX = "/api/auth";
        public const string AUTHORIZATION = "Authorization";
        public const string ROOTUSER = "RootUser";
        public const string ADMINISTRATOR = "Administrator";
        public const string ROOT = "Root";
        public const string YES = "Yes";
    }
}

namespace Seldevel.Utils
{
}
