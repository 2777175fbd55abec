/*
 * Wraps the rest of the request pipeline so that unhandled exceptions become JSON error responses.
 * InvokeAsync awaits the next delegate and swallows a TaskCanceledException. Any other exception
 * is logged, passed to the ExceptionHandlerService if one was supplied, and then written out by
 * HandleExceptionAsync with a status code chosen from the exception's type.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Threading.Tasks;
using App.Web.Dashboard;
using Seldevel.WebInterface.Models;

namespace Seldevel.WebInterface.Services
{
    public class ExceptionMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IConfiguration _config;
        private readonly ILogger<ExceptionMiddleware> _logger;
        private readonly ExceptionHandlerService _exceptionHandlerService;

        public ExceptionMiddleware(
            RequestDelegate next,
            IConfiguration config,
            ILogger<ExceptionMiddleware> logger,
            ExceptionHandlerService exceptionHandlerService)
        {
            _next = next;
            _config = config;
            _logger = logger;
            _exceptionHandlerService = exceptionHandlerService;
        }

        public async Task InvokeAsync(HttpContext httpContext)
        {
            try
            {
                // A TaskCanceledException from downstream ends the request quietly, with no log
                // entry and nothing written to the response.
                await _next(httpContext);
            }
            catch (TaskCanceledException)
            {
                // do nothing
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Unexpected exception with call {httpContext.Request}", ex, httpContext.Request);

                // The null-conditional call lets the middleware run without a handler service.
                _exceptionHandlerService?.HandleException(ex);

                await HandleExceptionAsync(httpContext, ex);
            }
        }

        private static Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            // Status defaults to 500. Only LinkNotFoundException maps to 404 and
            // UnauthorizedException to 401, and because "is" tests the runtime type, subclasses of
            // either match too.
            var code = HttpStatusCode.InternalServerError;
            if (exception is LinkNotFoundException)
            {
                code = HttpStatusCode.NotFound;
            }
            else if (exception is UnauthorizedException)
            {
                code = HttpStatusCode.Unauthorized;
            }

            // For example, a LinkNotFoundException with message "x" gives status 404 and the body
            // {"Error":"x"}.
            var details = new WebExceptionDetails { Error = exception.Message };
            var result = JsonConvert.SerializeObject(details);

            context.Response.ContentType = "application/json";
            context.Response.StatusCode = (int)code;

            return context.Response.WriteAsync(result);
        }

        /// <summary>
        /// Private shape of the JSON error body; Error is its only property.
        /// </summary>
        private class WebExceptionDetails
        {
            public string Error { get; set; }
        }
    }
}
