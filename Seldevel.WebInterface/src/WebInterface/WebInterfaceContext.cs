/*
 * Entity Framework Core context that holds the ASP.NET Core Identity tables for ApplicationUser,
 * plus two live-share tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;

namespace WebInterface
{
    public class WebInterfaceContext : IdentityDbContext<ApplicationUser>
    {
        public WebInterfaceContext(DbContextOptions<WebInterfaceContext> options)
            : base(options)
        {
        }

        public WebInterfaceContext()
        {
        }

        public void Seed(RoleManager<IdentityRole> roleManager)
        {
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);
            // The base call maps the Identity entities first. IsLiveShare is then left unmapped,
            // so it is never stored or loaded.
            builder.Entity<ApplicationUser>().Ignore(u => u.IsLiveShare);
        }

        public DbSet<LiveShareLink> LiveShareLinks { get; set; }
        public DbSet<LiveShareHistory> LiveShareHistory { get; set; }
    }
}
