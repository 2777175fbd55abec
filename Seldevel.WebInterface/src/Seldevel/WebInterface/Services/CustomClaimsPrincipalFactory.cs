/*
 * Builds the claims identity for a signed-in ApplicationUser. Root users get a fixed identity that
 * carries one claim for each entry in UserService.ClaimDefinitions. Every other user gets whatever
 * the standard Identity factory builds.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using Seldevel.WebInterface.Services;


namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// Gives root users a fixed AuthenticationType and Name from constants; IsAuthenticated is
    /// false unless it is set.
    /// </summary>
    class RootUserIdentity : IIdentity
    {
        public string AuthenticationType
        {
            get
            {
                return Utils.Constants.ROOTUSER;
            }
        }

        public string Name
        {
            get
            {
                return Utils.Constants.ADMINISTRATOR;
            }
        }

        public bool IsAuthenticated { get; set; } = false;
    }
    public class CustomClaimsPrincipalFactory : UserClaimsPrincipalFactory<ApplicationUser>
    {
        public CustomClaimsPrincipalFactory(UserManager<ApplicationUser> userManager, IOptions<IdentityOptions> optionsAccessor)
            : base(userManager, optionsAccessor)
        {
        }

        protected override async Task<ClaimsIdentity> GenerateClaimsAsync(ApplicationUser user)
        {
            if (user.IsRoot)
            {
                // Each claim's type is the definition's StorageString, its value is ROOT and its
                // value type is YES. The method returns before the base factory runs, so stored
                // claims and roles are not read for root users.
                return new ClaimsIdentity(new RootUserIdentity(),
                    UserService.ClaimDefinitions.Select(c => new Claim(c.StorageString, Utils.Constants.ROOT, Utils.Constants.YES)));
            }

            var identity = await base.GenerateClaimsAsync(user);

            return identity;
        }
    }
}
