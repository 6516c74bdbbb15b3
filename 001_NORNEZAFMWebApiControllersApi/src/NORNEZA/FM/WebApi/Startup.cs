/*
 * Configures the web host. The constructor sets up log4net and the shared configuration.
 * ConfigureServices registers per-request tenant and connection services, the EF context, CORS,
 * AutoMapper, MVC with Newtonsoft JSON, and bearer authentication. ConfigureContainer hands the
 * Autofac builder to DIConfig. Configure then builds the request pipeline, where middleware order
 * decides which step sees a request first.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using log4net.Config;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using NORNEZA.FM.WebApi.Models;
using AutoMapper;
using log4net;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using NORNEZA.PF.WebApi;
using NORNEZA.PF.WebApi.App_Start;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Core.Utils;
using Newtonsoft.Json.Serialization;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.AspNetCore.Cors.Infrastructure;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.EF.Extensions;
using NORNEZA.Infrastructure.EF.Infrastructure;
using ConfigurationManager = NORNEZA.Infrastructure.Api.ConfigurationManager;

namespace NORNEZA.FM.WebApi
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
            var repo = LogManager.GetRepository(Assembly.GetEntryAssembly());
            var fileInfo = new FileInfo("log4net.config");
            // log4net.config is looked up in the working directory first and, if absent, beside
            // the application binaries, so logging is configured even when the service is launched
            // from another folder.
            if (!fileInfo.Exists)
                fileInfo = new FileInfo(Path.Combine(System.AppContext.BaseDirectory, "log4net.config"));

            XmlConfigurator.Configure(repo, fileInfo);
            ConfigurationManager.Register(configuration);
            InitUtils.Init();
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            // TenantInfo, the connection resolver and the connection generator are scoped, so each
            // request gets its own instances.
            services.AddScoped<TenantInfo>();
            services.AddScoped<IConnectionResolver, HttpHeaderSqlConnectionResolver>();
            services.AddScoped<IConnectionGenerator, CombindedConnectionGenerator>();

            services.AddSqlServerPerConnection<EfDbContext>(settings =>
            {
                settings.ConnectionPrefix = "";
            });

            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();

            services.AddCors(o => o.AddPolicy("AllowAllPolicy", builder =>
            {
                builder.AllowAnyOrigin()
                       .AllowAnyMethod()
                       .AllowAnyHeader();
            }));
            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();

            // The mapper configuration is built once from MappingProfile and shared as a
            // singleton; only the Mapper wrapper is created per request.
            AutoMapper.IConfigurationProvider config = new MapperConfiguration(cfg => { cfg.AddProfile<MappingProfile>(); });
            services.AddSingleton(config);
            services.AddScoped<IMapper, Mapper>();
            //压缩静态资源
            services.AddResponseCompression();

            // Endpoint routing is turned off because UseMvc in Configure requires the legacy
            // routing on ASP.NET Core 3.x.
            services.AddMvc(option => option.EnableEndpointRouting = false)
                .SetCompatibilityVersion(CompatibilityVersion.Version_3_0)
                .AddNewtonsoftJson(options =>
            {
                // Ignoring reference loops lets entities with back-pointing navigation properties
                // serialize instead of throwing. Null properties are omitted, and dates use the
                // fixed pattern.
                options.SerializerSettings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                options.SerializerSettings.ContractResolver = new JsonContractResolver();
                options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                options.SerializerSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            });

            // Allowing all Unicode ranges keeps non-Latin text, such as the Chinese strings used
            // here, from being escaped to character references by the HTML encoder.
            services.AddSingleton(HtmlEncoder.Create(UnicodeRanges.All));

            BearerAuthHanddler.RegisterBearAuth(services);
        }


        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }
            //把 IHttpContextAccessor 的实例注册到 NORNEZA 的 HttpContext 类型的静态变量里
            NORNEZA.Infrastructure.Api.HttpContext.Register(app.ApplicationServices.GetRequiredService<IHttpContextAccessor>());
            // CORS runs before authentication so that responses, including rejected ones, carry
            // the policy headers.
            app.UseCors("AllowAllPolicy");
            app.UseAuthentication();
            app.UseHttpsRedirection();
            //压缩静态资源
            app.UseResponseCompression();
            // The tenant middleware sits after authentication and before UseMvc, so it runs on
            // every request before any controller action.
            app.UseMiddleware<TenantInfoMiddleware>();
            app.UseMvc();
            // Static files come after MVC, so a path is served from disk only when no MVC route
            // handled it.
            app.UseStaticFiles();
        }
        /// <summary>
        /// Under Autofac hosting this method is called by convention to add DIConfig's
        /// registrations to the container.
        /// </summary>
        public virtual void ConfigureContainer(ContainerBuilder builder)
        {
            DIConfig.RegisterComponents(builder);
        }
    }
}
