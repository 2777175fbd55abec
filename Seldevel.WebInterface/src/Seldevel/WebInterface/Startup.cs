using System;
using System.Threading.Tasks;
using App.Web.Dashboard;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Rewrite;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Notifications;
using Seldevel.WebInterface.Hubs;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Services;
using Seldevel.WebInterface.Utils;
using WebInterface;

namespace Seldevel.WebInterface
{
    /// <summary>
    /// The web host's services and request pipeline. With authentication on, users sign in with
    /// the Identity cookie (the root user from the settings, others from the login database) or
    /// come through a live-share link; with it off, every caller is the root user.
    /// </summary>
    public class Startup
    {
        public const string HubPath = "/mainhub";

        private readonly WebServerSettingsProvider _settingsProvider;

        public Startup(WebServerSettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            bool authenticate = _settingsProvider.Settings.Authenticate;

            services.AddHttpContextAccessor();
            services.AddControllers()
                .AddApplicationPart(typeof(Startup).Assembly)
                .AddJsonOptions(options => options.JsonSerializerOptions.IncludeFields = true);
            services.AddSignalR();
            services.AddSingleton<IUserIdProvider, HubUserIdProvider>();

            AuthenticationBuilder authentication;
            if (authenticate)
            {
                services.AddIdentity<ApplicationUser, IdentityRole>()
                    .AddEntityFrameworkStores<WebInterfaceContext>()
                    .AddUserStore<CustomUserStoreWithEFCore>()
                    .AddClaimsPrincipalFactory<CustomClaimsPrincipalFactory>();
                // An API call without a sign-in is answered 401 (403 without the right), not sent
                // to a login page.
                services.ConfigureApplicationCookie(options =>
                {
                    options.Events.OnRedirectToLogin = context => { context.Response.StatusCode = StatusCodes.Status401Unauthorized; return Task.CompletedTask; };
                    options.Events.OnRedirectToAccessDenied = context => { context.Response.StatusCode = StatusCodes.Status403Forbidden; return Task.CompletedTask; };
                });
                services.AddScoped<UserService>();
                authentication = services.AddAuthentication();
                authentication.AddScheme<AuthOptions, LiveShareAuthHandler>(LiveViewScheme, null);
            }
            else
            {
                authentication = services.AddAuthentication(Constants.AUTHORIZATION);
            }
            authentication.AddScheme<AuthOptions, DefaultAuthenticationHandler>(Constants.AUTHORIZATION, null);

            services.AddAuthorization(UserService.ConfigureClaims());
            // [Authorize] without a policy also lets a live-share visitor in.
            if (authenticate)
                services.Configure<AuthorizationOptions>(options => options.DefaultPolicy = new AuthorizationPolicyBuilder(IdentityConstants.ApplicationScheme, Constants.AUTHORIZATION).RequireAuthenticatedUser().Build());
            services.AddTransient<DefaultAuthorizationService>();
            services.AddTransient<IAuthorizationService, AuthorizationService>();
        }

        public void Configure(IApplicationBuilder app)
        {
            var settings = _settingsProvider.Settings;

            // The tree has no migrations: the login database is made from the model. Without it
            // only the root user can sign in; the failure goes to the exception handler.
            if (settings.Authenticate)
            {
                using (var scope = app.ApplicationServices.CreateScope())
                {
                    try
                    {
                        scope.ServiceProvider.GetRequiredService<WebInterfaceContext>().Database.EnsureCreated();
                    }
                    catch (Exception ex)
                    {
                        app.ApplicationServices.GetRequiredService<ExceptionHandlerService>().HandleException(ex);
                    }
                }
            }
            app.ApplicationServices.GetRequiredService<SidekickService>();

            app.UseMiddleware<ExceptionMiddleware>();
            if (settings.EnableHTTPS && settings.ForceHTTPS)
                app.UseRewriter(new RewriteOptions().Add(new HttpsRedirectRule { HttpsPort = settings.SecurePort, StatusCode = StatusCodes.Status307TemporaryRedirect }));
            app.UseStaticFiles();
            app.UseRouting();
            app.UseAuthentication();
            if (settings.Authenticate)
                app.UseMiddleware<CustomAuthorizationMiddleware>();
            app.UseAuthorization();
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                endpoints.MapHub<MainHub>(HubPath);
            });
        }

        /// <summary>
        /// The scheme LiveShareAuthHandler signs its visitors in with.
        /// </summary>
        public const string LiveViewScheme = "LiveView";
    }
}
