/*
 * Exposes user administration over HTTP under api/user. Each action passes its route, query or
 * body values straight to the injected UserService and returns the result. The class-level
 * "UserManagement" policy applies to every action.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Seldevel.WebInterface.Identity;

namespace Seldevel.WebInterface.Controllers
{
    [Route("api/user")]
    [ApiController]
    [Authorize(Policy = "UserManagement")]
    public class UserController : ControllerBase
    {
        private readonly UserService _userService;

        public UserController(UserService userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// This action has no HTTP verb attribute, and its template is appended to the
        /// controller's, so it answers any method at api/user/api/roles.
        /// </summary>
        [Route("api/roles")]
        public WebClaimDefinition[] Claims()
        {
            return _userService.GetClaims();
        }

        [HttpGet]
        public async Task<IEnumerable<UserDTO>> GetUsers([FromQuery]string filter = "")
        {
            return await _userService.GetUsers(filter);
        }

        [HttpGet("{id}")]
        public async Task<UserDTO> GetUser([FromRoute]string id)
        {
            return await _userService.GetUser(id);
        }

        [HttpPatch("{id}")]
        public async Task<UserDTO> EditUser([FromRoute]string id, [FromBody]UserDTO editedUser)
        {
            return await _userService.EditUser(id, editedUser);
        }

        /// <summary>
        /// With no template, this action sits on api/user itself, and both values come from the
        /// query string.
        /// </summary>
        [HttpPatch]
        public async Task<bool> EditPassword([FromQuery]string id, [FromQuery]string newPassword)
        {
            return await _userService.ChangePassword(id, newPassword);
        }

        [HttpPost]
        public async Task<UserDTO> CreateUser([FromBody]UserDTO user, [FromQuery]string password = "")
        {
            return await _userService.CreateUser(user, password);
        }

        [HttpDelete("{id}")]
        public async Task<string> DeleteUser([FromRoute]string id)
        {
            // The fixed "ok" is returned only after the delete completes; an exception from the
            // service propagates instead.
            await _userService.DeleteUser(id);

            return "ok";
        }

        [HttpPost]
        [Route("SendActivationLink")]
        public async Task<string> SendActivationLink(string email)
        {
            await _userService.SendActivationLink(email);

            return "ok";
        }
    }
}
