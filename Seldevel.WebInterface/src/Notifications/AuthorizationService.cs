/*
 * Wraps the framework's default authorization service: principals whose authentication type equals
 * GetString14() are granted success outright, and every other principal is handed unchanged to the
 * default service, for both the requirements overload and the policy-name overload.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using static App.Resources.StringPool;

namespace Notifications
{
	public class AuthorizationService : IAuthorizationService
	{
		private readonly DefaultAuthorizationService _defaultAuthorizationService;

		public AuthorizationService(DefaultAuthorizationService defaultAuthorizationService)
		{
			_defaultAuthorizationService = defaultAuthorizationService;
		}

		public async Task<AuthorizationResult> AuthorizeAsync(ClaimsPrincipal user, object resource,
			IEnumerable<IAuthorizationRequirement> requirements)
		{
			// CurrentUserService treats this same string as root, so such principals skip all
			// requirements, resource checks and policies.
			if(user.Identity.AuthenticationType == GetString14())
			{
				return AuthorizationResult.Success();
			}

			return await _defaultAuthorizationService.AuthorizeAsync(user, resource, requirements);
		}

		public async Task<AuthorizationResult> AuthorizeAsync(ClaimsPrincipal user, object resource, string policyName)
		{
			if (user.Identity.AuthenticationType == GetString14())
			{
				return AuthorizationResult.Success();
			}

			return await _defaultAuthorizationService.AuthorizeAsync(user, resource, policyName);
		}
	}
}
