/*
 * Ways to reach the server; Local is 0 and so is the default value.
 */
namespace Seldevel.Controller
{
    public enum ServerConnectionType
    {
        Local,
        Service,
        TCP,
    }
}
