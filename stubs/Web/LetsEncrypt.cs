// Stand-in for FluffySpoon.AspNet.LetsEncrypt (certificates from the Let's Encrypt authority). The
// authority can't be reached from here: the renewal service tells its hooks it failed and never
// issues a certificate, so Certificate stays null.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Certes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace FluffySpoon.AspNet.LetsEncrypt
{
	public class LetsEncryptOptions
	{
		public string Email { get; set; }
		public IEnumerable<string> Domains { get; set; }
		public bool UseStaging { get; set; }
		public TimeSpan? TimeUntilExpiryBeforeRenewal { get; set; }
		public TimeSpan? TimeAfterIssueDateBeforeRenewal { get; set; }
		public CsrInfo CertificateSigningRequest { get; set; }
	}

	public interface ICertificateRenewalLifecycleHook
	{
		Task OnStartAsync();
		Task OnStopAsync();
		Task OnRenewalSucceededAsync();
		Task OnExceptionAsync(Exception error);
	}

	public class LetsEncryptRenewalService : IHostedService
	{
		readonly IEnumerable<ICertificateRenewalLifecycleHook> hooks;

		public LetsEncryptRenewalService(IEnumerable<ICertificateRenewalLifecycleHook> hooks)
		{
			this.hooks = hooks;
		}

		public static X509Certificate2 Certificate { get; private set; }

		public async Task StartAsync(CancellationToken cancellationToken)
		{
			foreach (var hook in hooks)
				await hook.OnStartAsync();
			var error = new HttpRequestException("The certificate authority can't be reached.");
			foreach (var hook in hooks)
				await hook.OnExceptionAsync(error);
		}

		public async Task StopAsync(CancellationToken cancellationToken)
		{
			foreach (var hook in hooks)
				await hook.OnStopAsync();
		}
	}

	public static class LetsEncryptServiceCollectionExtensions
	{
		public static IServiceCollection AddFluffySpoonLetsEncryptRenewalService(this IServiceCollection services, LetsEncryptOptions options)
		{
			return services.AddHostedService<LetsEncryptRenewalService>();
		}

		/// <summary>No challenge is ever asked for, so nothing is written to the folder.</summary>
		public static IServiceCollection AddFluffySpoonLetsEncryptFileChallengePersistence(this IServiceCollection services, string relativeFilePath)
		{
			return services;
		}

		public static IServiceCollection AddFluffySpoonLetsEncryptMemoryChallengePersistence(this IServiceCollection services)
		{
			return services;
		}
	}
}
