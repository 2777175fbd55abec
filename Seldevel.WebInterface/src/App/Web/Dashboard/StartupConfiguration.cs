using System;
using System.Threading.Tasks;
using FluffySpoon.AspNet.LetsEncrypt;

namespace App.Web.Dashboard
{
    /// <summary>
    /// Hooks of the Let's Encrypt renewal: a renewed certificate restarts the web host, an error
    /// goes to the exception handler. The restart runs on the thread pool, since it stops the host
    /// whose hosted service calls this hook.
    /// </summary>
    public class StartupConfiguration : ICertificateRenewalLifecycleHook
    {
        private readonly Action<Exception> _exHandler;
        private readonly Action _restart;

        public StartupConfiguration(Action<Exception> exHandler, Action restart)
        {
            _exHandler = exHandler;
            _restart = restart;
        }

        public Task OnStartAsync()
        {
            return Task.CompletedTask;
        }

        public Task OnStopAsync()
        {
            return Task.CompletedTask;
        }

        public Task OnRenewalSucceededAsync()
        {
            FireAndForgetHelper.Forget(Task.Run(_restart), _exHandler);
            return Task.CompletedTask;
        }

        public Task OnExceptionAsync(Exception error)
        {
            _exHandler(error);
            return Task.CompletedTask;
        }
    }
}
