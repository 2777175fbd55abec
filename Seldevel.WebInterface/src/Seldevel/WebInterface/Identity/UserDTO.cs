/*
 * Plain data carrier for one user's id, name, email, role names and root flag, with no behaviour
 * of its own.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Seldevel.WebInterface.Identity
{
    public class UserDTO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EmailAddress { get; set; }
        public string[] Roles { get; set; }
        public bool IsRoot { get; set; }
    }
}
