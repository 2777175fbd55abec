/*
 * Runs an authentication check and the default authorization policy before any request whose path
 * starts with the auth API prefix. Matching requests try the cookie scheme first and then the
 * AUTHORIZATION scheme. A request that fails both schemes, or fails the policy, is forbidden and
 * goes no further down the pipeline. Other paths pass straight through. A small service also
 * passes exceptions to a handler given at construction.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization.Policy;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using Microsoft.AspNetCore.Http.Features;
using Seldevel.WebInterface.Utils;
using Seldevel.Licensing;
using Utils;

namespace Seldevel.WebInterface.Services
{
    // Because auth.js hits an endpoint in the api that doesn't require authorization; We need to add Authn/Authz outside of an endpoint.
    public class CustomAuthorizationMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IAuthorizationPolicyProvider _policyProvider;
        /// <summary>
        /// Fetched from the policy provider on the first matching request and reused after that,
        /// since one middleware instance serves every request.
        /// </summary>
        private AuthorizationPolicy _authorizationPolicy;

        public CustomAuthorizationMiddleware(RequestDelegate next, IAuthorizationPolicyProvider policyProvider)
        {
            _next = next;
            _policyProvider = policyProvider;
        }

        /// <summary>
        /// IPolicyEvaluator is a parameter here rather than a constructor argument, so it is
        /// resolved from each request's services.
        /// </summary>
        public async Task InvokeAsync(HttpContext httpContext, IPolicyEvaluator policyEvaluator)
        {
            var request = httpContext.Request;

            // Matches whole path segments and ignores case, so a path that only shares leading
            // characters within a segment does not match.
            if (request.Path.StartsWithSegments(Constants.AUTHAPIROUTEPREFIX, 
                StringComparison.OrdinalIgnoreCase))
            {
                if (_authorizationPolicy == null)
                    _authorizationPolicy = await _policyProvider.GetDefaultPolicyAsync();

                // Try cookie auth first.
                var authenticateResult = await httpContext.AuthenticateAsync(IdentityConstants.ApplicationScheme);
                if (!authenticateResult.Succeeded)
                {
                    authenticateResult = await httpContext.AuthenticateAsync(Constants.AUTHORIZATION);
                    if (!authenticateResult.Succeeded)
                    {
                        await httpContext.ForbidAsync();
                        return;
                    }
                }
                // Set before policy evaluation so the policy, and everything later in the
                // pipeline, sees the authenticated caller.
                httpContext.User = authenticateResult.Principal;
                // The signed-in caller must still meet the default policy; one who does not is
                // forbidden in the same way.
                if (!(await policyEvaluator.AuthorizeAsync(_authorizationPolicy, authenticateResult, httpContext, null)).Succeeded)
                {
                    await httpContext.ForbidAsync();
                    return;
                }
            }

            // Reached by non-matching paths and by callers who passed both checks.
            await _next(httpContext);
        }
    }

    public class ExceptionHandlerService
    {
        private Action<Exception> _exHandler;

        public ExceptionHandlerService(Action<Exception> exHandler)
        {
            _exHandler = exHandler;
        }

        /// <summary>
        /// Passes each exception straight to the delegate given at construction and does not catch
        /// anything that delegate throws.
        /// </summary>
        public void HandleException(Exception ex)
        {
            _exHandler.Invoke(ex);
        }
    }
}
