/*
 * Resolves the ClaimsPrincipal it was built with into an ApplicationUser and answers permission
 * questions for it. GetUser maps the principal three ways: the GetString14() authentication type,
 * or disabled authentication in the settings, gives an unsaved user with IsRoot set; GetString2()
 * gives one with IsLiveShare set; anything else is looked up through UserManager. Each check
 * method calls GetUser again, denies null and live-share users, grants root, and otherwise asks
 * UserService about one claim.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Seldevel.WebInterface.Services;
using static App.Resources.StringPool;

namespace Seldevel.WebInterface.Identity
{
	//this is necessary for all the identity helper methods and roles to work
	public class CurrentUserService
	{
		private readonly UserService _userService;
		private readonly UserManager<ApplicationUser> _userManager;
		private readonly WebServerSettingsProvider _settingsProvider;
		private readonly ILogger<CurrentUserService> _logger;
		private readonly ClaimsPrincipal _principal;

		/// <summary>
		/// Services come from the provider rather than constructor injection, so any that are not
		/// registered stay null; the principal is fixed for the life of this instance.
		/// </summary>
		public CurrentUserService(IServiceProvider serviceProvider, ClaimsPrincipal claimsPrincipal)
		{
			_userService = serviceProvider.GetService<UserService>();
			_userManager = serviceProvider.GetService<UserManager<ApplicationUser>>();
			_settingsProvider = serviceProvider.GetService<WebServerSettingsProvider>();
			_logger = serviceProvider.GetService<ILogger<CurrentUserService>>();
			_principal = claimsPrincipal;
		}

		private async Task<ApplicationUser> GetUser()
		{
			if (_principal == null)
			{
				throw new Exception(GetString191());
			}

			var authType = _principal.Identity.AuthenticationType;
			// Because this test runs first, turning authentication off makes every principal root,
			// live-share principals included.
			if (authType == GetString14() || !_settingsProvider.Settings.Authenticate) //root always has all access
			{
				return new ApplicationUser() { IsRoot = true };
			}
			else if(authType == GetString2())
			{
				return new ApplicationUser() { IsLiveShare = true };
			}
			else
			{
				// Can return null when no stored user matches the principal; the check methods
				// treat null as having no permission.
				return await _userManager.GetUserAsync(_principal);
			}
		}

		public async Task<bool> ChangePassword(string currentPassword, string newPassword)
		{
			var user = await GetUser();

			// A root user is a synthetic object with no stored password, so changing its password
			// is refused with an exception.
			if(user.IsRoot)
			{
				throw new Exception(GetString192());
			}

			var changeResult = await _userManager.ChangePasswordAsync(user, currentPassword, newPassword);

			if (!changeResult.Succeeded)
			{
				// Only the first Identity error is reported.
				throw new Exception(changeResult.Errors.First().Description);
			}

			return true;
		}

		public async Task<bool> HasSummaryManagementClaim()
		{
			var user = await GetUser();

			if (user == null || user.IsLiveShare)
			{
				return false;
			}

			return user.IsRoot || await _userService.DoesUserHaveClaim(user, GetString88());
		}

		public async Task<bool> HasAllTargetsManagement()
		{
			var user = await GetUser();

			if (user == null || user.IsLiveShare)
			{
				return false;
			}

			return user.IsRoot || await _userService.DoesUserHaveClaim(user, GetString193());
		}

		public async Task<bool> HasTargetManagement()
		{
			var user = await GetUser();

			if (user == null || user.IsLiveShare)
			{
				return false;
			}

			return user.IsRoot || await _userService.DoesUserHaveClaim(user, GetString86());
		}

		public async Task<bool> HasUserManagement()
		{
			var user = await GetUser();

			if (user == null || user.IsLiveShare)
			{
				return false;
			}

			return user.IsRoot || await _userService.DoesUserHaveClaim(user, GetString90());
		}
	}
}
