/*
 * Registers JWT bearer token validation as the app's default authentication scheme. The authority
 * and audience come from ConfigurationManager.AppSettings, so Startup must register the
 * configuration before this runs.
 */
using NORNEZA.Infrastructure.Api;
using IdentityModel;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.DependencyInjection;
using System.Security.Claims;

namespace NORNEZA.PF.WebApi
{
    /// <summary>
    /// BearToken授权
    /// </summary>
    public static class BearerAuthHanddler
    {
        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="services"></param>
        public static void RegisterBearAuth(this IServiceCollection services)
        {
            // "Bearer" names both the default scheme and this handler, so authorized endpoints
            // check bearer tokens without naming a scheme.
            services.AddAuthentication("Bearer").AddJwtBearer("Bearer", options =>
            {
                // The handler loads the token issuer's metadata and signing keys from this
                // address.
                options.Authority = ConfigurationManager.AppSettings["IdentityServer"];
                // With this false, the authority may be a plain http address.
                options.RequireHttpsMetadata = false;
                // Incoming tokens must list this Scope setting as their audience, or validation
                // fails.
                options.Audience = ConfigurationManager.AppSettings["Scope"];
            });
        }
    }
}
