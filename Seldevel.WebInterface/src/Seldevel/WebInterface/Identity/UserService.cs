/*
 * Manages application users and their permission claims on top of ASP.NET Core Identity, and turns
 * them into transfer objects for the web interface. Permissions are stored as user claims whose
 * type and value are both the permission name. The fixed table of claim definitions drives both
 * the authorization policies and the role list in each returned user. Changes to passwords, roles
 * or deletions push a notification through the hub by user name.
 */
using Microsoft.AspNetCore.Identity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Seldevel.WebInterface.Hubs;
using Microsoft.AspNetCore.Authorization;
using static Seldevel.WebInterface.Identity.ClaimsEnum;
using Seldevel.WebInterface.Services;
using App.Web.Dashboard;

namespace Seldevel.WebInterface.Identity
{
   public class UserService
   {
      /// <summary>
      /// Identity store access; each lookup, create, delete and claim call below goes through this
      /// manager.
      /// </summary>
      private readonly UserManager<ApplicationUser> _userManager;
      private readonly WebServerSettingsProvider _settingsProvider;

      /// <summary>
      /// Known permissions; each StorageString is both the stored claim type and the authorization
      /// policy name registered in ConfigureClaims.
      /// </summary>
      public static WebClaimDefinition[] ClaimDefinitions = new[]
      {
         new WebClaimDefinition() { DisplayString = UserManagement.ToString(), StorageString = ClaimsEnum.UserManagement.ToString() },
         new WebClaimDefinition() { DisplayString = CameraManagement.ToString(), StorageString = ClaimsEnum.CameraManagement.ToString() },
         new WebClaimDefinition() { DisplayString = NetworkConfiguration.ToString(), StorageString = ClaimsEnum.NetworkConfiguration.ToString() },
         new WebClaimDefinition() { DisplayString = LightConfiguration.ToString(), StorageString = ClaimsEnum.LightConfiguration.ToString() },
         new WebClaimDefinition() { DisplayString = CameraSettings.ToString(), StorageString = ClaimsEnum.CameraSettings.ToString() },
         new WebClaimDefinition() { DisplayString = DisplayAccess.ToString(), StorageString = ClaimsEnum.DisplayAccess.ToString() },
         new WebClaimDefinition() { DisplayString = Calibration.ToString(), StorageString = ClaimsEnum.Calibration.ToString() }
      };

      public UserService(
         UserManager<ApplicationUser> userManager,
         WebServerSettingsProvider provider)
      {
         _settingsProvider = provider;
         _userManager = userManager;
      }

      public WebClaimDefinition[] GetClaims()
      {
         return ClaimDefinitions;
      }

      /// <summary>
      /// Roles are the storage strings of GetClaimsForUser, so claims not in ClaimDefinitions never
      /// appear in the result.
      /// </summary>
      private async Task<UserDTO> ConvertApplicationUserToDTO(ApplicationUser user)
      {
         return new UserDTO
         {
            Id = await _userManager.GetUserIdAsync(user),
            Name = user.UserName,
            EmailAddress = user.Email,
            Roles = (await GetClaimsForUser(user)).Select(c => c.StorageString).ToArray(),
            IsRoot = user.IsRoot
         };
      }

      /// <summary>
      /// The filter is a case-as-stored substring match on user name; an empty or null filter
      /// returns every stored user.
      /// </summary>
      public async Task<UserDTO[]> GetUsers(string userNameFilter = "")
      {
         var users = _userManager.Users
             .Where(u => string.IsNullOrEmpty(userNameFilter) || u.UserName.Contains(userNameFilter))
             .ToList();

         // A root user built from the server settings is always appended, whatever the filter; it
         // is not saved to the store, and because IsRoot is set its conversion reads no claims
         // from the store.
         users.Add(new ApplicationUser
         {
            UserName = _settingsProvider.Settings.Username,
            Email = _settingsProvider.Settings.Username,
            IsRoot = true,
            SecurityStamp = Guid.NewGuid().ToString()
         });


         // Users are converted one after another; each conversion queries the claims of one user
         // on the same store, which allows one query at a time.
         var dtos = new UserDTO[users.Count];
         for (int i = 0; i < users.Count; i++)
            dtos[i] = await ConvertApplicationUserToDTO(users[i]);
         return dtos;
      }

      public async Task<UserDTO> GetUser(string id)
      {
         var user = await _userManager.FindByIdAsync(id);
         if (user == null)
         {
            throw new LinkNotFoundException($"Could not find user {id}");
         }

         return await ConvertApplicationUserToDTO(user);
      }

      /// <summary>
      /// The e-mail address becomes both user name and e-mail, and the account starts confirmed
      /// with lockout off.
      /// </summary>
      public async Task<UserDTO> CreateUser(UserDTO user, string password)
      {
         var applicationUser = new ApplicationUser
         {
            UserName = user.EmailAddress,
            Email = user.EmailAddress,
            SecurityStamp = Guid.NewGuid().ToString(),
            EmailConfirmed = true,
            LockoutEnabled = false
         };

         IdentityResult result;
         // An empty or null password creates an account without a password instead of passing an
         // empty one to the validators.
         if (!string.IsNullOrEmpty(password))
         {
            result = await _userManager.CreateAsync(applicationUser, password);
         }
         else
         {
            result = await _userManager.CreateAsync(applicationUser);
         }

         if (!result.Succeeded)
         {
            // Only the first Identity error is reported, for example a duplicate user name or a
            // password rule failure.
            throw new Exception(result.Errors.First().Description);
         }

         // Roles from the DTO are stored as given, one claim per string.
         await GiveClaims(applicationUser, user.Roles);

         return await ConvertApplicationUserToDTO(applicationUser);
      }

      public async Task<bool> ChangePassword(string id, string newPassword)
      {
         ApplicationUser user = await _userManager.FindByIdAsync(id);
         if (user == null)
         {
            throw new LinkNotFoundException($"Could not find user {id}");
         }

         // The old password has to be removed before AddPasswordAsync, which fails for a user that
         // already has one.
         IdentityResult removePasswordResult = await _userManager.RemovePasswordAsync(user);
         if (!removePasswordResult.Succeeded)
         {
            throw new Exception(removePasswordResult.Errors.First().Description);
         }

         IdentityResult addPasswordResult = await _userManager.AddPasswordAsync(user, newPassword);
         if (addPasswordResult.Succeeded)
         {
            SignalUserUpdated(user);

            return true;
         }
         else
         {
            throw new Exception(addPasswordResult.Errors.First().Description);
         }
      }

      public async Task<UserDTO> EditUser(string id, UserDTO editedUser)
      {
         // The route id and the body id must agree before anything is looked up.
         if (id != editedUser.Id)
         {
            throw new ApplicationException("ID Mismatch");
         }

         var user = await _userManager.FindByIdAsync(id);
         if (user == null)
         {
            throw new LinkNotFoundException($"Could not find user {id}");
         }

         // UPDATE USER ROLES
         await UpdateUserClaims(user, editedUser.Roles);

         SignalUserUpdated(user);

         return await ConvertApplicationUserToDTO(user);
      }

      private async Task UpdateUserClaims(
        ApplicationUser user,
        IEnumerable<string> requestedClaims)
      {
         // Every stored claim is removed, including ones outside ClaimDefinitions, so the
         // requested list fully replaces the previous set.
         var identityRoles = (await _userManager.GetClaimsAsync(user));
         await _userManager.RemoveClaimsAsync(user, identityRoles);
         await GiveClaims(user, requestedClaims);
      }

      public async Task DeleteUser(string id)
      {
         ApplicationUser user = await _userManager.FindByIdAsync(id);
         if (user == null)
         {
            throw new LinkNotFoundException($"Could not find user {id}");
         }

         IdentityResult result = await _userManager.DeleteAsync(user);
         if (!result.Succeeded)
         {
            throw new Exception(result.Errors.First().Description);
         }

         // The notification uses the in-memory user, so the name is still available after the
         // store deletion.
         SignalUserUpdated(user);
      }

      public async Task SendActivationLink(string email)
      {
         var user = await _userManager.FindByEmailAsync(email);
      }

      public Task DeleteUser(UserDTO dto)
      {
         return DeleteUser(dto.Id);
      }

      public static Action<AuthorizationOptions> ConfigureClaims()
      {
         return (opt =>
         {
            foreach (var claimDefinition in ClaimDefinitions)
            {
               // The policy requires only the claim type; any claim value satisfies it.
               opt.AddPolicy(claimDefinition.StorageString, pol => pol.RequireClaim(claimDefinition.StorageString));
            }
         });
      }

      public async Task<bool> DoesUserHaveClaim(ApplicationUser user, string claim)
      {
         if (user == null)
         {
            return false;
         }

         var userClaims = await _userManager.GetClaimsAsync(user);
         // Only stored claims are checked by type; IsRoot is not considered here, unlike
         // GetClaimsForUser.
         return userClaims.Any(c => c.Type == claim);
      }

      public Task GiveClaim(ApplicationUser user, string claimType)
      {
         return _userManager.AddClaimAsync(user, new Claim(claimType, claimType));
      }

      private Task GiveClaims(ApplicationUser user, IEnumerable<string> claims)
      {
         return _userManager.AddClaimsAsync(user, claims.Select(c => new Claim(c, c)));
      }

      private Task RemoveClaim(ApplicationUser user, string claimType)
      {
         return _userManager.AddClaimAsync(user, new Claim(claimType, claimType));
      }

      /// <summary>
      /// Root users get every definition without a store query; others get the definitions whose
      /// StorageString matches a stored claim type.
      /// </summary>
      public async Task<WebClaimDefinition[]> GetClaimsForUser(ApplicationUser user)
      {
         if (user.IsRoot)
         {
            return GetClaims();
         }

         var userClaims = await _userManager.GetClaimsAsync(user);
         // The result follows the order of ClaimDefinitions, not the store; for example, stored
         // claims Calibration and UserManagement give UserManagement then Calibration, and
         // duplicate claims collapse to one entry.
         return ClaimDefinitions.Where(cd => userClaims.Any(c => c.Type == cd.StorageString)).ToArray();
      }

      private void SignalUserUpdated(ApplicationUser user)
      {
         MainHub.Callbacks.NotifyUser(user.UserName);
      }
   }
}
