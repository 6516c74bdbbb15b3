/*
 * Registers JWT bearer authentication under the scheme name Bearer, taking the token authority and
 * expected audience from the IdentityServer and Scope app settings.
 */
using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.DependencyInjection;

namespace NORNEZA.OP.WebApi
{
    public static class BearerAuthHanddler
    {
        public static void RegisterBearAuth(this IServiceCollection services)
        {
            services.AddAuthentication("Bearer")
                .AddJwtBearer("Bearer", options =>
                {
                    options.Authority = ConfigurationManager.AppSettings["IdentityServer"];
                    // Lets the handler fetch authority metadata over plain HTTP.
                    options.RequireHttpsMetadata = false;
                    options.Audience = ConfigurationManager.AppSettings["Scope"];
                });
        }
    }
}
