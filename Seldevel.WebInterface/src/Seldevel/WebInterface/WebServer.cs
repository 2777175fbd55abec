using App.Resources;
using App.Web.Dashboard;
using FluffySpoon.AspNet.LetsEncrypt;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.FileProviders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Notifications;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Seldevel.WebInterface.Hubs;
namespace Seldevel.WebInterface
{
    /// <summary>
    /// Static entry point for the dashboard host. A single _syncRoot lock guards _isRunning,
    /// _trialIsExpired and _webHost, so at most one host exists per process.
    /// </summary>
    public static class WebServer
    {
        static object _syncRoot = new object();
        public static bool IsRunning
        {
            get
            {
                lock (_syncRoot)
                {
                    return _isRunning;
                }
            }
        }

        private static IWebHost _webHost;

        private static bool _isRunning = false;
        private static bool _isService = false;

        private static bool _trialIsExpired = false;
        public static bool TrialIsExpired
        {
            get
            {
                lock (_syncRoot)
                {
                    return _trialIsExpired;
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    _trialIsExpired = value;
                }
            }
        }

        /// <summary>
        /// Compares the live settings held by the running host with newSettings. Returns false when
        /// the host is stopped or its provider is absent, because a stopped host will read fresh
        /// settings on the next Start anyway.
        /// </summary>
        public static bool RestartIsNeeded(Settings.Server.WebServerSettings newSettings)
        {
            lock (_syncRoot)
            {
                if (!IsRunning)
                    return false;

                var serverSrttingsProvider = _webHost?.Services?.GetService<Services.WebServerSettingsProvider>();
                if (serverSrttingsProvider == null)
                    return false;

                // Each field listed here is read only while the host is being built (listeners,
                // certificates, services, login data). A change to any of them therefore has no
                // effect until Stop and Start, and a setting missing from this list never triggers
                // a restart.
                return serverSrttingsProvider.Settings.Authenticate != newSettings.Authenticate ||
                       serverSrttingsProvider.Settings.CertificatePath != newSettings.CertificatePath ||
                       serverSrttingsProvider.Settings.CertificatePassword != newSettings.CertificatePassword ||
                       serverSrttingsProvider.Settings.UseLetsEncrypt != newSettings.UseLetsEncrypt ||
                       serverSrttingsProvider.Settings.LetsEncryptDomain != newSettings.LetsEncryptDomain ||
                       serverSrttingsProvider.Settings.LetsEncryptEmailAddress != newSettings.LetsEncryptEmailAddress ||
                       serverSrttingsProvider.Settings.EnableHTTPS != newSettings.EnableHTTPS ||
                       serverSrttingsProvider.Settings.ForceHTTPS != newSettings.ForceHTTPS ||
                       serverSrttingsProvider.Settings.Port != newSettings.Port ||
                       serverSrttingsProvider.Settings.SecurePort != newSettings.SecurePort ||
                       serverSrttingsProvider.Settings.Password != newSettings.Password ||
                       serverSrttingsProvider.Settings.Username != newSettings.Username;

            }
        }

        /// <summary>
        /// Pushes settings into the running host's provider without rebuilding it. This does
        /// nothing when the host is stopped.
        /// </summary>
        public static void UpdateSettings(Settings.Server.WebServerSettings newSettings)
        {
            lock (_syncRoot)
            {
                if (!IsRunning)
                    return;

                // _isRunning is already true while Start builds the host, so _webHost may still be
                // null; then, as in RestartIsNeeded, there is no provider to update.
                var serverSrttingsProvider = _webHost?.Services?.GetService<Services.WebServerSettingsProvider>();
                if (serverSrttingsProvider == null)
                    return;

                serverSrttingsProvider.UpdateSettings(newSettings);
            }
        }

        /// <summary>
        /// Disposing the host shuts down Kestrel and its service provider. _webHost is cleared so
        /// the next Start builds a fresh one.
        /// </summary>
        public static void Stop()
        {
            lock (_syncRoot)
            {
                if (_isRunning)
                {
                    _webHost.Dispose();
                    _webHost = null;
                    _isRunning = false;
                }
            }
        }

        /// <summary>
        /// _isRunning is set before the slow build so that a second concurrent Start throws instead
        /// of creating a second host. Any failure below disposes a host it built and resets the flag,
        /// so Start may be retried.
        /// </summary>
        public static async Task Start(Controller.ServerConnection serverConnection, Settings.SettingStorage settingStorage, Services.CanvasCreationDelegate canvasCreationDelegate, string staticResourceDirectory, string dataFolder, Action<Exception> exHandler, bool isService)
        {
            lock (_syncRoot)
            {
                if (_isRunning)
                    throw new Exception(StringPool.GetString147());

                _isRunning = true;
                _isService = isService;
            }

            try
            {
                var serverSettings = settingStorage.GetServerSettings();
                var webServerSettings = serverSettings.WebServerSettings;

                // When HTTPS is enabled and no usable certificate file exists, a self-signed one is
                // generated and its path and password are saved. Later starts then reuse the file
                // instead of regenerating it.
                if (webServerSettings.EnableHTTPS)
                {
                    if (string.IsNullOrEmpty(webServerSettings.CertificatePath) || !System.IO.File.Exists(webServerSettings.CertificatePath))
                    {
                        var certificatePath = SelfSignedCertificateFactory.CreateCertificateFile(dataFolder, StringPool.GetString148());
                        webServerSettings.CertificatePath = certificatePath;
                        webServerSettings.CertificatePassword = StringPool.GetString8();

                        settingStorage.SaveServerSettings(serverSettings);

                        // Only when running as a service is the new certificate added to the machine's
                        // trusted Root store. This needs write access to LocalMachine.
                        if (_isService)
                            CertificateStoreInstaller.InstallCertificate(webServerSettings.CertificatePath, webServerSettings.CertificatePassword, StoreName.Root, StoreLocation.LocalMachine);
                    }
                }

                int httpPort = webServerSettings.Port;
                int httpsPort = webServerSettings.SecurePort;

                // HTTP and HTTPS cannot share a port, because Kestrel would fail to bind the second
                // listener.
                if (httpsPort == httpPort)
                    throw new Exception(StringPool.GetString149());

                IWebHostBuilder builder = new WebHostBuilder()
                    .UseKestrel()
                    .ConfigureKestrel(serverOptions =>
                    {
                        // The license state is read each time Kestrel is configured. Only a
                        // Professional license listens on all interfaces; otherwise both listeners
                        // stay on localhost.
                        bool anyIP = serverConnection.License.Status == Licensing.LicenseStatusMode.Professional;

                        if (!anyIP)
                        {
                            serverOptions.ListenLocalhost(webServerSettings.Port);
                        }
                        else
                        {
                            serverOptions.ListenAnyIP(webServerSettings.Port);
                        }

                        if (webServerSettings.EnableHTTPS)
                        {
                            ConfigureKestrelForHTTPS(serverOptions, webServerSettings, anyIP);
                        }
                    })
                    .ConfigureLogging(
                        (WebHostBuilderContext hostingContext, Microsoft.Extensions.Logging.ILoggingBuilder logging) =>
                        {
                        })
                    .UseStartup<Startup>()
                    .ConfigureServices(services => ConfigureServices(services, serverConnection, settingStorage, canvasCreationDelegate, staticResourceDirectory, dataFolder, exHandler))
                    .UseContentRoot(StringPool.GetString3());

                // Build runs Startup and ConfigureServices, so a settings or DI error throws here
                // and is caught below.
                _webHost = builder.Build();

                //Dispose the old 'signalr hub context' in order to clean its 'connectionId <-> userId' registry 
                MainHub.Callbacks?.Dispose();
                MainHub.Callbacks = new HubEventRelay();

                // Start blocks while binding ports, so it runs on the thread pool. A port already
                // in use surfaces as an exception here.
                await Task.Run(() => _webHost.Start());

                var hostingEnvironment = _webHost.Services?.GetService<IHostingEnvironment>();
                var lifetime = _webHost.Services?.GetService<Microsoft.AspNetCore.Hosting.IApplicationLifetime>();

                Console.WriteLine(StringPool.GetString150() + hostingEnvironment?.EnvironmentName);
                Console.WriteLine(StringPool.GetString151() + hostingEnvironment?.ContentRootPath);

                var addresses = _webHost.ServerFeatures.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>()?.Addresses;
                if (addresses != null)
                    foreach (var address in addresses)
                        Console.WriteLine(StringPool.GetString152() + address);
            }
            catch (Exception ex)
            {
                lock (_syncRoot)
                {
                    _webHost?.Dispose();
                    _webHost = null;
                    _isRunning = false;
                }

                throw;
            }
        }

        private static void ConfigureServices(IServiceCollection services, Controller.ServerConnection serverConnection, Settings.SettingStorage settingStorage, Services.CanvasCreationDelegate canvasCreationDelegate, string staticResourceDir, string dataFolder, Action<Exception> exHandler)
        {
            // The settings are read again here rather than passed in, so they reflect any
            // certificate path that Start just saved.
            var webServerSettings = settingStorage.GetServerSettings().WebServerSettings;

            if (webServerSettings.EnableHTTPS && webServerSettings.UseLetsEncrypt)
            {
                //Lets Encrypt https cert service
                services.AddFluffySpoonLetsEncryptRenewalService(new LetsEncryptOptions
                {
                    Email = webServerSettings.LetsEncryptEmailAddress,
                    Domains = new string[] { webServerSettings.LetsEncryptDomain },
                    UseStaging = false,
                    TimeUntilExpiryBeforeRenewal = TimeSpan.FromDays(30),
                    TimeAfterIssueDateBeforeRenewal = TimeSpan.FromDays(14),
                    CertificateSigningRequest = new Certes.CsrInfo
                    {
                        CountryName = StringPool.GetString3(),
                        Locality = StringPool.GetString3(),
                        Organization = StringPool.GetString4(),
                        OrganizationUnit = StringPool.GetString5(),
                        State = StringPool.GetString3()
                    }
                });

                string acmeChallengeDir = Path.Combine(dataFolder, StringPool.GetString6());
                services.AddFluffySpoonLetsEncryptFileChallengePersistence(acmeChallengeDir);

                // Challenges are held both on disk under the data folder and in memory.
                services.AddFluffySpoonLetsEncryptMemoryChallengePersistence();

                // After a certificate is renewed, the whole host is stopped and started again in
                // the background, because the HTTPS listeners are bound at build time. Exceptions
                // from that restart go to exHandler.
                services.AddSingleton<ICertificateRenewalLifecycleHook>(new StartupConfiguration(exHandler, () =>
                {
                    Stop();
                    FireAndForgetHelper.Forget(Start(serverConnection, settingStorage, canvasCreationDelegate, staticResourceDir, dataFolder, exHandler, _isService), exHandler);
                }));
            }

            services.AddSingleton(new Services.ExceptionHandlerService(exHandler));
            services.AddSingleton(new CanvasCreationHolder(canvasCreationDelegate));
            services.AddSingleton(new Services.WebServerSettingsProvider(webServerSettings));
            services.AddSingleton(serverConnection);
            services.AddSingleton(settingStorage);
            services.AddSingleton<ScreenManager>();
            services.AddSingleton<GridJsonBuilder>();
            services.AddSingleton<Services.SidekickService>();
            services.AddScoped<Services.WebDataService>();

            // The login database is registered only when authentication is on. Code that resolves
            // WebInterfaceContext with authentication off will fail to resolve it.
            if (webServerSettings.Authenticate)
                services.AddDbContext<global::WebInterface.WebInterfaceContext>(options => { options.UseSqlite(new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder { DataSource = System.IO.Path.Combine(dataFolder, StringPool.GetString153()) }.ConnectionString, x => x.MigrationsAssembly(StringPool.GetString146())); }, ServiceLifetime.Transient, ServiceLifetime.Scoped);

            services.AddSingleton<IServiceFactory>(new DefaultServiceFactory());

            // Static files are served from the folder Start was handed; none when it is missing.
            services.Configure<StaticFileOptions>(options => options.FileProvider = Directory.Exists(staticResourceDir) ? new PhysicalFileProvider(staticResourceDir) : (IFileProvider)new NullFileProvider());
        }

        /// <summary>
        /// Adds the HTTPS listener on SecurePort, using the same interface scope as the HTTP
        /// listener.
        /// </summary>
        static void ConfigureKestrelForHTTPS(this KestrelServerOptions options, Settings.Server.WebServerSettings settings, bool anyIP)
        {
            var httpsApplicationAction = new Action<ListenOptions>(listenOpts =>
            {
                if (settings.UseLetsEncrypt)
                {
                    listenOpts.UseHttps(httpsOpt =>
                    {
                        // The certificate is looked up on every handshake, so a renewed
                        // certificate is picked up without rebinding. It can be null before the
                        // first issue completes.
                        httpsOpt.ServerCertificateSelector = (connectionContext, name) =>
                        {
                            return LetsEncryptRenewalService.Certificate;
                        };

                    });
                }
                else
                    listenOpts.UseHttps(settings.CertificatePath, settings.CertificatePassword);
            });

            if (anyIP)
                options.ListenAnyIP(settings.SecurePort, httpsApplicationAction);
            else
                options.ListenLocalhost(settings.SecurePort, httpsApplicationAction);
        }
    }
}
