using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Seldevel.Controller;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using Seldevel.WebInterface.Utils;

namespace Seldevel.WebInterface.Controllers
{
    /// <summary>
    /// Sign-in and sign-out with the Identity cookie, and who the caller is. The latter lies under
    /// Constants.AUTHAPIROUTEPREFIX, where CustomAuthorizationMiddleware lets only signed-in
    /// callers through.
    /// </summary>
    [Route("api")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private readonly ServerConnection _connection;

        public AuthController(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// 401 when the name or password is wrong. With authentication off there is nothing to
        /// sign in to: the caller is the root user.
        /// </summary>
        [HttpPost("account/login")]
        public async Task<ActionResult<ServiceUser>> Login([FromBody]LoginModel login)
        {
            // A null manager means authentication is off, so there is no password to check and the
            // caller is reported as CurrentUser reports it.
            var signInManager = HttpContext.RequestServices.GetService<SignInManager<ApplicationUser>>();
            if (signInManager == null)
                return CurrentUser();

            // RememberMe makes the cookie persistent. The final false keeps failed attempts from
            // counting toward lockout.
            var result = await signInManager.PasswordSignInAsync(login.Username, login.Password, login.RememberMe, false);
            if (!result.Succeeded)
                return Unauthorized();

            var user = await signInManager.UserManager.FindByNameAsync(login.Username);
            return new ServiceUser(user)
            {
                IsRoot = user.IsRoot,
                IsUser = !user.IsRoot,
                Claims = (await signInManager.UserManager.GetClaimsAsync(user)).Select(c => c.Type).ToArray(),
                LicenseMode = _connection.License.Status
            };
        }

        [HttpPost("account/logout")]
        public async Task<string> Logout()
        {
            var signInManager = HttpContext.RequestServices.GetService<SignInManager<ApplicationUser>>();
            if (signInManager != null)
                await signInManager.SignOutAsync();
            // Answers "ok" even when authentication is off and nothing was signed out.
            return "ok";
        }

        [HttpGet("auth/user")]
        public ServiceUser CurrentUser()
        {
            string authenticationType = User.Identity?.AuthenticationType;
            // The authentication type tells the root and live-view schemes apart. Any other
            // authenticated identity counts as an ordinary user.
            bool isRoot = authenticationType == Constants.ROOTUSER;
            bool isLiveShare = authenticationType == Startup.LiveViewScheme;
            return new ServiceUser
            {
                Username = User.Identity?.Name,
                IsRoot = isRoot,
                IsLiveshare = isLiveShare,
                IsUser = User.Identity?.IsAuthenticated == true && !isRoot && !isLiveShare,
                Claims = User.Claims.Select(c => c.Type).Where(t => UserService.ClaimDefinitions.Any(d => d.StorageString == t)).ToArray(),
                LicenseMode = _connection.License.Status
            };
        }
    }
}
