using System.Linq;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using App.Web.Dashboard;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Utils;

namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// The Constants.AUTHORIZATION scheme, tried where no Identity cookie signs the caller in:
    /// with authentication off the caller is the root user; with it on, the live-share link
    /// decides.
    /// </summary>
    public class DefaultAuthenticationHandler : AuthenticationHandler<AuthOptions>
    {
        private readonly WebServerSettingsProvider _settingsProvider;

        public DefaultAuthenticationHandler(IOptionsMonitor<AuthOptions> options, ILoggerFactory logger, UrlEncoder encoder, WebServerSettingsProvider settingsProvider)
            : base(options, logger, encoder)
        {
            _settingsProvider = settingsProvider;
        }

        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            if (_settingsProvider.Settings.Authenticate)
                return Context.AuthenticateAsync(Startup.LiveViewScheme);

            var identity = new ClaimsIdentity(new RootUserIdentity(),
                UserService.ClaimDefinitions.Select(c => new Claim(c.StorageString, Constants.ROOT, Constants.YES)));
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), Scheme.Name)));
        }
    }
}
