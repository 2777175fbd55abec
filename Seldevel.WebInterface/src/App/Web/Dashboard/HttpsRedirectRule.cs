/*
 * Answers every plain-HTTP request with a rebuilt address and the configured status code, then
 * ends the rewrite pipeline. HTTPS requests, and paths under one pooled segment, pass through
 * untouched. The host keeps its name, and its port is replaced by HttpsPort or dropped.
 */
using System;
using System.Text;

using App.Resources;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Rewrite;
using Microsoft.Extensions.Logging;

namespace App.Web.Dashboard
{
    public class HttpsRedirectRule : IRule
    {
        public int? HttpsPort
        {
            get { return this.httpsPort; }
            set { this.httpsPort = value; }
        }

        public int StatusCode
        {
            get { return this.statusCode; }
            set { this.statusCode = value; }
        }

        public virtual void ApplyRule(RewriteContext context)
        {
            if (!context.HttpContext.Request.IsHttps)
            {
                // StartsWithSegments matches whole path segments and ignores case here, so a path
                // that only shares a prefix inside a segment is still redirected.
                if (context.HttpContext.Request.Path.StartsWithSegments(StringPool.GetString27(), StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                HostString hostString = context.HttpContext.Request.Host;
                // The original port is always discarded: host "site:8080" becomes "site:443" when
                // HttpsPort is 443, and plain "site" when HttpsPort is null or not positive.
                if (this.HttpsPort.HasValue && this.HttpsPort.Value > 0)
                {
                    hostString = new HostString(hostString.Host, this.HttpsPort.Value);
                }
                else
                {
                    hostString = new HostString(hostString.Host);
                }
                var request = context.HttpContext.Request;
                // The address is the pooled prefix, the host, then PathBase, Path and QueryString
                // in request order, so mounted sub-paths and query parameters survive the
                // redirect.
                StringBuilder location = new StringBuilder()
                    .Append(StringPool.GetString28())
                    .Append(hostString)
                    .Append((string)request.PathBase)
                    .Append((string)request.Path)
                    .Append(request.QueryString);
                var response = context.HttpContext.Response;
                response.StatusCode = this.StatusCode;
                response.Headers[StringPool.GetString29()] = location.ToString();
                // EndResponse stops later rewrite rules and the rest of the middleware pipeline,
                // so the response goes out with only the status code and header set above.
                context.Result = RuleResult.EndResponse;
                ILogger logger = context.Logger;
                if (logger == null)
                {
                    return;
                }
                // Logging is skipped when the context carries no logger; the rule itself is the
                // only format argument.
                LoggerExtensions.LogInformation(logger, StringPool.GetString30(), new object[]
                {
                    this
                });
            }
        }

        private int? httpsPort;

        private int statusCode;
    }
}
