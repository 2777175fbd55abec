/*
 * Authenticates requests by a "LiveView" cookie holding a share id and password, checked against
 * the LiveShareLinks table. HandleAuthenticateAsync calls FindLiveShareLinkAsync, which reads the
 * cookie through IHttpContextAccessor and queries the database context. A matching link yields a
 * principal with no claims under the "LiveView" scheme. A cookie that is present but matches
 * nothing fails authentication, while an absent cookie gives no result, so other schemes can
 * decide.
 */
using System;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using WebInterface;
using Microsoft.AspNetCore.Identity;

namespace App.Web.Dashboard
{
    public class AuthOptions : AuthenticationSchemeOptions { }
    /// <summary>
    /// Both the identity's type and its name are the fixed string "LiveView", so a session opened
    /// this way names no user.
    /// </summary>
    class ShareIdentity : System.Security.Principal.IIdentity { bool _isAuthenticated; public string AuthenticationType => "LiveView";public string Name => "LiveView";public bool IsAuthenticated => _isAuthenticated; public void SetAuthenticated(bool value) { _isAuthenticated = value; } }
    public class LiveShareAuthHandler : AuthenticationHandler<AuthOptions>
    {
        private readonly WebInterfaceContext _context;
        private readonly IUserClaimsPrincipalFactory<ApplicationUser> _claimsFactory;
        private readonly IHttpContextAccessor _httpContextAccessor;
        public LiveShareAuthHandler(IOptionsMonitor<AuthOptions> options, ILoggerFactory logger, UrlEncoder encoder, ISystemClock clock, WebInterfaceContext context, IUserClaimsPrincipalFactory<ApplicationUser> claimsFactory, IHttpContextAccessor httpContextAccessor) : base(options, logger, encoder, clock) { _context = context; _httpContextAccessor = httpContextAccessor; _claimsFactory = claimsFactory; }
        /// <summary>
        /// Returns the first active, unexpired link whose id and password match the cookie, or null
        /// when the cookie is missing, malformed or matches no row.
        /// </summary>
        public async Task<LiveShareLink> FindLiveShareLinkAsync()
        {
            var http_cookies = _httpContextAccessor.HttpContext.Request.Cookies;
            var liveview_cookie = http_cookies["LiveView"];
            // The cookie must split on '/' into exactly two parts: "abc/xyz" gives id "abc" and
            // password "xyz", while "abc" or "a/b/c" are rejected and the method returns null.
            if (!String.IsNullOrEmpty(liveview_cookie) && liveview_cookie.Split('/') is string[] parts && parts.Length == 2)
            {
                var (shareId, securePw) = (parts[0], parts[1]);
                var now = DateTime.Now;
                // A link matches only if id and password both match, it is active, and it has no
                // expiry or one not yet passed (both in local time, which the database can compare).
                if (await _context.LiveShareLinks.FirstOrDefaultAsync(p => p.ShareId == shareId && p.SecurePW == securePw && p.Active && (p.ExpirationDate == null || p.ExpirationDate.Value >= now)) is LiveShareLink link)
                {
                    return link;
                }
            }
            return null;
        }
        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var http_cookies = _httpContextAccessor.HttpContext.Request.Cookies;
            // FindLiveShareLinkAsync reads the cookie again on its own, so both checks here see
            // the same request cookie.
            if (await FindLiveShareLinkAsync() is LiveShareLink p && p != null)
            {
                // With no claims, later code learns only that some valid link was presented, not
                // which one.
                var principal = new ClaimsPrincipal(new ClaimsIdentity(new ShareIdentity(), new Claim[] { }));
                var ticket = new AuthenticationTicket(principal, new AuthenticationProperties(), "LiveView");
                return AuthenticateResult.Success(ticket);
            }
            else if (!String.IsNullOrEmpty(http_cookies["LiveView"]))
            {
                return AuthenticateResult.Fail("Invalid cookie");
            }
            else
            {
                // No cookie at all: the handler stays out of the decision.
                return AuthenticateResult.NoResult();
            }
        }
    }
}
