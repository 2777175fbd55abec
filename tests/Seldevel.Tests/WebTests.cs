using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using App.Web.Dashboard;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using NGraphics;
using Seldevel.Controller;
using Seldevel.Settings;
using Seldevel.Settings.Server;
using Seldevel.WebInterface;
using Seldevel.WebInterface.Controllers;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using Seldevel.WebInterface.Services;
using WebInterface;
using Xunit;

namespace Seldevel.Tests
{
    /// <summary>
    /// The web interface, started as the program starts it, on 127.0.0.1. WebServer holds one host
    /// per process, so these tests run one after another (one class).
    /// The login database's file name is hidden text (StringPool.GetString153), so a running server
    /// never opens it: the user API and live-share links are tested over the same services with a
    /// database file of the test's own.
    /// </summary>
    public class WebTests
    {
        private const string RootName = "root";
        private const string RootPassword = "Root#1234";

        /// <summary>
        /// A server with a settings folder and ports of its own. Dispose stops the server before
        /// the connection and removes the folder.
        /// </summary>
        private sealed class Site : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "webtests-" + Guid.NewGuid().ToString("N"));
            public readonly SettingStorage Storage;
            public readonly ServerConnection Connection;
            public readonly List<Exception> Errors = new List<Exception>();
            public readonly int Port = FreePort();

            public Site(bool authenticate)
            {
                Storage = new SettingStorage(Folder);
                ServerSettings settings = Storage.GetServerSettings();
                settings.WebServerSettings.Port = Port;
                // The secure port must differ from the plain one; the failed-start test sets them
                // equal on purpose.
                settings.WebServerSettings.SecurePort = FreePort();
                settings.WebServerSettings.Authenticate = authenticate;
                settings.WebServerSettings.Username = RootName;
                settings.WebServerSettings.Password = RootPassword;
                Storage.SaveServerSettings(settings);
                Connection = new ServerConnection(ServerConnectionType.Local, Storage);
            }

            public Task Start()
            {
                return WebServer.Start(Connection, Storage, size => Platforms.Current.CreateImageCanvas(size), null, Folder, Errors.Add, false);
            }

            public HttpClient Client()
            {
                return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:" + Port) };
            }

            public void Dispose()
            {
                WebServer.Stop();
                Connection.Dispose();
                // A folder that can't be removed doesn't fail the test.
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is released again for the server to
            // bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The web host's login services (Startup, authentication on) over a database in the folder.
        /// </summary>
        private static ServiceProvider LoginServices(string folder)
        {
            Directory.CreateDirectory(folder);
            var settings = new WebServerSettingsProvider(new WebServerSettings { Authenticate = true, Username = RootName, Password = RootPassword });
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(settings);
            // The test registers the context on its own database file before Startup adds its
            // services. The context itself is transient.
            services.AddDbContext<WebInterfaceContext>(o => o.UseSqlite("Data Source=" + Path.Combine(folder, "login.db")), ServiceLifetime.Transient, ServiceLifetime.Scoped);
            new Startup(settings).ConfigureServices(services);
            ServiceProvider provider = services.BuildServiceProvider();
            using (var scope = provider.CreateScope())
                scope.ServiceProvider.GetRequiredService<WebInterfaceContext>().Database.EnsureCreated();
            return provider;
        }

        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "webtests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// AuthController.Login in a request of its own; with the cookie it set, if any.
        /// </summary>
        private static async Task<Tuple<ActionResult<ServiceUser>, string>> Login(IServiceProvider services, ServerConnection connection, string password)
        {
            using (IServiceScope scope = services.CreateScope())
            {
                var http = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
                // Services that read the request through IHttpContextAccessor see this scope's
                // context.
                scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = http;
                var controller = new AuthController(connection) { ControllerContext = new ControllerContext { HttpContext = http } };
                ActionResult<ServiceUser> result = await controller.Login(new LoginModel { Username = RootName, Password = password });
                // The Set-Cookie header is empty when the login sets no cookie.
                return Tuple.Create(result, http.Response.Headers.SetCookie.ToString());
            }
        }

        [Fact]
        public async Task SignInAsTheRootUserOfTheSettings()
        {
            string folder = NewFolder();
            using (ServiceProvider services = LoginServices(folder))
            using (var connection = new ServerConnection(ServerConnectionType.Local, new SettingStorage(folder)))
            {
                var wrong = await Login(services, connection, "wrong");
                // A wrong password gives 401 and sets no cookie.
                Assert.IsType<UnauthorizedResult>(wrong.Item1.Result);
                Assert.Empty(wrong.Item2);

                var root = await Login(services, connection, RootPassword);
                Assert.True(root.Item1.Value.IsRoot);
                // The root user from the settings signs in with the Identity application cookie.
                Assert.Contains(IdentityConstants.ApplicationScheme, root.Item2);
            }
        }

        [Fact]
        public async Task UserApiRefusesACallerNotSignedIn()
        {
            using (var site = new Site(true))
            {
                await site.Start();
                // A request without a sign-in cookie is refused by the running server with 401.
                Assert.Equal(HttpStatusCode.Unauthorized, (await site.Client().GetAsync("api/user")).StatusCode);
            }
        }

        [Fact]
        public async Task UserApiListsCreatesEditsChangesPasswordAndDeletes()
        {
            using (ServiceProvider services = LoginServices(NewFolder()))
            using (IServiceScope scope = services.CreateScope())
            {
                var users = ActivatorUtilities.CreateInstance<UserController>(scope.ServiceProvider);
                var manager = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
                var authorization = scope.ServiceProvider.GetRequiredService<IAuthorizationService>();
                var principals = scope.ServiceProvider.GetRequiredService<IUserClaimsPrincipalFactory<ApplicationUser>>();

                UserDTO bob = await users.CreateUser(new UserDTO { EmailAddress = "bob@example.com", Roles = new[] { "UserManagement" } }, "Bob#12345");
                Assert.Equal(new[] { "UserManagement" }, bob.Roles);
                IEnumerable<UserDTO> listed = await users.GetUsers();
                Assert.Contains(listed, u => u.IsRoot);
                Assert.Contains(listed, u => u.Id == bob.Id);
                // A principal captures the user's claims when it is created, so it is rebuilt
                // after each role change.
                ClaimsPrincipal principal = await principals.CreateAsync(await manager.FindByIdAsync(bob.Id));
                Assert.True((await authorization.AuthorizeAsync(principal, null, "UserManagement")).Succeeded);

                bob.Roles = new string[0];
                // Removing the role takes the user-management policy away.
                Assert.Empty((await users.EditUser(bob.Id, bob)).Roles);
                principal = await principals.CreateAsync(await manager.FindByIdAsync(bob.Id));
                Assert.False((await authorization.AuthorizeAsync(principal, null, "UserManagement")).Succeeded);

                Assert.True(await users.EditPassword(bob.Id, "Bob#67890"));
                Assert.True(await manager.CheckPasswordAsync(await manager.FindByIdAsync(bob.Id), "Bob#67890"));

                Assert.Equal("ok", await users.DeleteUser(bob.Id));
                Assert.DoesNotContain(await users.GetUsers(), u => u.Id == bob.Id);
            }
        }

        [Fact]
        public async Task LiveShareCookieIsAcceptedAndABadOneRefused()
        {
            using (ServiceProvider services = LoginServices(NewFolder()))
            {
                using (IServiceScope scope = services.CreateScope())
                {
                    var context = scope.ServiceProvider.GetRequiredService<WebInterfaceContext>();
                    // The cookie value is the share ID and its password joined by a slash.
                    context.LiveShareLinks.Add(new LiveShareLink { ShareId = "share", SecurePW = "secret", CreationDate = DateTime.Now, ExpirationDate = DateTime.Now.AddHours(1) });
                    context.SaveChanges();
                }

                Func<string, Task<AuthenticateResult>> authenticate = async cookie =>
                {
                    using (IServiceScope scope = services.CreateScope())
                    {
                        var http = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
                        http.Request.Headers.Cookie = "LiveView=" + cookie;
                        scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = http;
                        return await http.AuthenticateAsync(Startup.LiveViewScheme);
                    }
                };
                Assert.True((await authenticate("share/secret")).Succeeded);
                AuthenticateResult bad = await authenticate("share/guess");
                Assert.False(bad.Succeeded);
                // A wrong password is a failure, not merely the absence of a result.
                Assert.NotNull(bad.Failure);

                // Under the auth API the middleware passes the visitor on as the request's user.
                using (IServiceScope scope = services.CreateScope())
                {
                    var http = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
                    http.Request.Path = Seldevel.WebInterface.Utils.Constants.AUTHAPIROUTEPREFIX + "/user";
                    http.Request.Headers.Cookie = "LiveView=share/secret";
                    scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = http;
                    ClaimsPrincipal seen = null;
                    // The next delegate only records the user the middleware passed on.
                    var middleware = new CustomAuthorizationMiddleware(c => { seen = c.User; return Task.CompletedTask; }, services.GetRequiredService<IAuthorizationPolicyProvider>());
                    await middleware.InvokeAsync(http, scope.ServiceProvider.GetRequiredService<Microsoft.AspNetCore.Authorization.Policy.IPolicyEvaluator>());
                    Assert.Equal(Startup.LiveViewScheme, seen?.Identity.AuthenticationType);
                }
            }
        }

        /// <summary>
        /// The hub's pushed sample event is named by hidden text (StringPool.GetString103), and
        /// SignalR refuses an empty name: the samples are read with the hub's DataPointBuckets call.
        /// </summary>
        [Fact]
        public async Task HubStartsATraceOnLoopbackAndReceivesItsSamples()
        {
            using (var site = new Site(false))
            {
                await site.Start();
                HubConnection hub = new HubConnectionBuilder().WithUrl("http://127.0.0.1:" + site.Port + Startup.HubPath).Build();
                await hub.StartAsync();
                string session = await hub.InvokeAsync<string>("StartTrace", "127.0.0.1", null, 1, null);
                await hub.InvokeAsync("RegisterForNewSamples", session);

                int buckets = 0;
                // Polls every 500 ms for up to 30 s until a bucket appears.
                for (int i = 0; i < 60 && buckets == 0; i++)
                {
                    await Task.Delay(500);
                    // The window runs from five minutes back to one minute ahead, so it covers
                    // samples stamped around now.
                    JsonElement result = await hub.InvokeAsync<JsonElement>("DataPointBuckets", session, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1), 60.0, false);
                    buckets = result.GetProperty("buckets").GetArrayLength();
                }
                Assert.NotEqual(0, buckets);
                await hub.DisposeAsync();
            }
        }

        /// <summary>
        /// Over HTTP the grid stops at its content type, hidden text (StringPool.GetString16), with a
        /// 500; so the data is built as GridController builds it. Its JSON keys are hidden text too:
        /// all are empty, so the trace's info is the one property left.
        /// </summary>
        [Fact]
        public async Task GridDataOfATrace()
        {
            using (var site = new Site(false))
            {
                IPingServer server = site.Connection.PingServer;
                ICollector collector = server.GetCollectorByID(server.CreateNewTrace("127.0.0.1", IPAddress.Loopback, null, null, TimeSpan.FromSeconds(1), null, true));
                // Waits up to 10 s until the trace's data spans some time.
                for (int i = 0; i < 100 && collector.GetDataTemporals().End <= collector.GetDataTemporals().Start; i++)
                    await Task.Delay(100);

                var screens = new ScreenManager(site.Connection, site.Storage, new ExceptionHandlerService(site.Errors.Add), null);
                JObject grid = await new GridJsonBuilder(screens).BuildGridDataAsync(screens.CreateSummaryScreen(collector.SessionID), null, new DefaultHttpContext().Request);
                Assert.Single(grid.Properties());
                Assert.Empty(site.Errors);

                // With neither a route nor a group, a changed interval (its query key is hidden text
                // too) has nothing to apply to, and the all-targets summary is looked up; its ID's
                // prefix is hidden text (StringPool.GetString22), so the lookup stops there.
                var request = new DefaultHttpContext().Request;
                request.QueryString = new QueryString("?=5");
                Exception stop = await Assert.ThrowsAnyAsync<Exception>(() => new GridJsonBuilder(screens).BuildGridDataAsync(null, null, request));
                Assert.Equal("TargetNotFoundException", stop.GetType().Name);
            }
        }

        /// <summary>
        /// With HTTPS on, Start makes a self-signed certificate, but the file's name is hidden text
        /// (StringPool.GetString7): its path is the data folder itself and writing it fails. A failed
        /// start (here the port check) leaves the server stopped, so it can be started again.
        /// </summary>
        [Fact]
        public async Task FailedStartLeavesTheServerStartable()
        {
            using (var site = new Site(false))
            {
                ServerSettings settings = site.Storage.GetServerSettings();
                // The secure port is set equal to the plain one so that the start fails its port
                // check.
                settings.WebServerSettings.SecurePort = site.Port;
                await Assert.ThrowsAnyAsync<Exception>(site.Start);
                Assert.False(WebServer.IsRunning);

                // With a free secure port the same site starts, which shows the failed start left
                // nothing running.
                settings.WebServerSettings.SecurePort = FreePort();
                await site.Start();
                Assert.True(WebServer.IsRunning);
            }
        }
    }
}
