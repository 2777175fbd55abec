/*
 * Adds a single root account, defined by the web server settings, on top of the Entity Framework
 * Core user store without storing it in the database. FindByNameAsync builds this user from the
 * settings whenever the name matches, and flags it with IsRoot. The other overrides check that
 * flag, or the username for the password hash, and answer for the root user themselves. They pass
 * every other user on to the base store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using WebInterface;
using Seldevel.WebInterface.Services;

namespace Seldevel.WebInterface.Identity
{
    public class CustomUserStoreWithEFCore : UserStore<ApplicationUser>
    {
        /// <summary>
        /// Settings and UserManager are resolved from here on each call instead of being injected.
        /// UserManager itself takes a user store, so it is not needed at construction time.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public CustomUserStoreWithEFCore(WebInterfaceContext context, IServiceProvider serviceProvider, IdentityErrorDescriber describer = null)
            : base(context, describer)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The name match ignores case, so settings "admin" matches a normalized "ADMIN". Every
        /// match returns a new object with a new random SecurityStamp, and no match returns null.
        /// </summary>
        private ApplicationUser GetRootUserIfMatches(string normalizedUserName)
        {
            var settings = _serviceProvider.GetRequiredService<WebServerSettingsProvider>().Settings;
            if (String.Compare(settings.Username, normalizedUserName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                var user = new ApplicationUser();
                user.UserName = settings.Username;
                user.IsRoot = true;
                user.SecurityStamp = Guid.NewGuid().ToString();
                return user;
            }

            return null;
        }

        public override async Task<ApplicationUser> FindByNameAsync(string normalizedUserName, CancellationToken cancellationToken = default)
        {
            // The root check comes first, so a database user with the same name is never returned.
            var rootUser = GetRootUserIfMatches(normalizedUserName);
            if (rootUser != null)
                return rootUser;
            return await base.FindByNameAsync(normalizedUserName, cancellationToken);
        }

        public override async Task<int> GetAccessFailedCountAsync(ApplicationUser user, CancellationToken cancellationToken = default)
        {
            // The root user has no stored lockout counter, so it always reports zero failures.
            if (user.IsRoot)
                return 0;
            return await base.GetAccessFailedCountAsync(user, cancellationToken);
        }

        public override async Task<IList<Claim>> GetClaimsAsync(ApplicationUser user, CancellationToken cancellationToken = default)
        {
            if (user.IsRoot)
                return new List<Claim>(UserService.ClaimDefinitions.Select(c => new Claim(c.StorageString, c.StorageString)));
            return await base.GetClaimsAsync(user, cancellationToken);
        }

        public override async Task<string> GetPasswordHashAsync(ApplicationUser user, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (user == null)
                throw new ArgumentNullException(nameof(user));

            var settings = _serviceProvider.GetRequiredService<WebServerSettingsProvider>().Settings;
            // This is an exact, case-sensitive comparison. It matches the root user because its
            // UserName was copied from settings.Username. The hash is computed from the plaintext
            // settings password on every call.
            if (user.UserName == settings.Username)
                return _serviceProvider.GetRequiredService<UserManager<ApplicationUser>>().PasswordHasher.HashPassword(user, settings.Password);
            return await base.GetPasswordHashAsync(user, cancellationToken);
        }

        public override async Task<bool> GetTwoFactorEnabledAsync(ApplicationUser user, CancellationToken cancellationToken = default)
        {
            // Two-factor sign-in is never required for the root user.
            if (user.IsRoot)
                return false;
            return await base.GetTwoFactorEnabledAsync(user, cancellationToken);
        }
    }
}
