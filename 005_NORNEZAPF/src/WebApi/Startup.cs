/*
 * Configures the whole web host. The constructor sets up log4net and the global configuration
 * first. ConfigureServices then registers multi-tenant EF access, CORS, JSON, compression and
 * bearer authentication. ConfigureContainer adds the Autofac registrations and applies EF
 * migrations to every tenant database listed in Redis or returned by a connection API. Configure
 * builds the request pipeline and starts the WebSocket server. The host calls these in that order,
 * and each later step reads settings through ConfigurationManager, which the constructor
 * registers.
 */
using AutoMapper;
using AutoMapper.Configuration;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.EF.Extensions;
using NORNEZA.Infrastructure.EF.Infrastructure;
using NORNEZA.PF.WebApi.App_Start;
using NORNEZA.PF.WebApi.Models;
using NORNEZA.PF.WebApi.Utils;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using System.Threading;
using log4net;
using log4net.Repository;
using log4net.Config;
using System.IO;
using System.Data.Common;
using NORNEZA.Migrations;
using NORNEZA.Infrastructure.Api.Redis;
using ConfigurationManager = NORNEZA.Infrastructure.Api.ConfigurationManager;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;

namespace NORNEZA.PF.WebApi
{
    /// <summary>
    /// 启动配置
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// 启动配置初始化
        /// </summary>
        /// <param name="configuration"></param>
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
            // log4net configuration is bound to the entry assembly's repository. LoggerManager
            // calls elsewhere log through this setup.
            ILoggerRepository repository = LogManager.GetRepository(Assembly.GetEntryAssembly());
            FileInfo fileInfo = new FileInfo("log4net.config");
            // log4net.config is looked for in the working directory first, then next to the
            // binaries. This covers a host launched from another folder.
            if (!fileInfo.Exists)
            {
                fileInfo = new FileInfo(Path.Combine(System.AppContext.BaseDirectory, "log4net.config"));
            }
            XmlConfigurator.Configure(repository, fileInfo);

            // This must run before ConfigureServices and ConfigureContainer, because both read
            // ConfigurationManager.AppSettings: the bearer options, the tenant connection keys and
            // the WebSocket port.
            ConfigurationManager.Register(configuration);
            InitUtils.Init();
        }

        /// <summary>
        /// 配置文件
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// 服务
        /// </summary>
        /// <param name="services"></param>
        public void ConfigureServices(IServiceCollection services)
        {
            // Tenant services are scoped, so each request gets its own tenant info and connection
            // resolution. The connection is resolved from HTTP headers, going by the resolver's
            // type.
            services.AddScoped<TenantInfo>();
            services.AddScoped<IConnectionResolver, HttpHeaderSqlConnectionResolver>();
            services.AddScoped<IConnectionGenerator, CombindedConnectionGenerator>();
            // This extension method configures the EfDbContext as you would normally but also handles the
            // multi tenancy.
            services.AddSqlServerPerConnection<EfDbContext>(settings =>
            {
                settings.ConnectionPrefix = "";
            });
            //Add HttpContext
            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();

            //设置文件大小
            services.Configure<FormOptions>(x =>
            {
                // 2147483647 equals int.MaxValue, so the form value limit and the multipart body
                // limit are both set to the largest int.
                x.ValueLengthLimit = int.MaxValue;
                x.MultipartBodyLengthLimit = 2147483647;
            });

            //cors confige
            services.AddCors(o => o.AddPolicy("AllowAllPolicy", builder =>
            {
                // The open policy only takes effect where Configure applies it by name.
                builder.AllowAnyOrigin()
                       .AllowAnyMethod()
                       .AllowAnyHeader();
            }));

            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            //AutoMapper
            var cfg = new MapperConfigurationExpression();
            // Mapper.Initialize sets up AutoMapper's static instance with MappingProfile. Any
            // Mapper.Map call before this point has no maps to use.
            cfg.AddProfile(typeof(MappingProfile));
            Mapper.Initialize(cfg);

            //添加响应压缩中间件
            services.AddResponseCompression();

            //Controller
            services.AddMvc(option => option.EnableEndpointRouting = false)
               .SetCompatibilityVersion(CompatibilityVersion.Version_3_0)
               .AddNewtonsoftJson(options =>
               {
                   // Cycles between entities are cut off instead of making serialization throw.
                   options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                   options.SerializerSettings.ContractResolver = new JsonContractResolver();
                   // Properties whose value is null are left out of JSON responses entirely.
                   options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore; // 忽略NullValue值字段
                   // Dates are written on a 24-hour clock, with no time zone and no fractional
                   // seconds.
                   options.SerializerSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
               });
            //定义webscoket编码规则
            services.AddSingleton(HtmlEncoder.Create(UnicodeRanges.All));
            //集成BearToken分布式授权
            services.RegisterBearAuth();
        }


        /// <summary>
        /// 配置服务的执行顺序
        /// </summary>
        /// <param name="app"></param>
        /// <param name="env"></param>
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // The developer exception page is shown only in Development. Every other environment
            // sends HSTS headers instead.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
            }
            // Gives the static HttpContext helper the singleton accessor registered in
            // ConfigureServices. Code that reads the current request through that helper depends
            // on this call.
            NORNEZA.Infrastructure.Api.HttpContext.Register(app.ApplicationServices.GetRequiredService<IHttpContextAccessor>());
            // CORS comes before authentication, so preflight and cross-origin requests get their
            // headers even when no token is sent.
            app.UseCors("AllowAllPolicy");
            app.UseAuthentication();
            app.UseHttpsRedirection();
            app.UseResponseCompression();
            // Tenant resolution runs after authentication and before MVC. This way controllers see
            // the tenant of the current request.
            app.UseMiddleware<TenantInfoMiddleware>();
            app.UseMvc();
            // Coming after UseMvc, static files are served only for requests that MVC leaves
            // unhandled.
            app.UseStaticFiles();
            // The WebSocket server starts once the pipeline is built. A failure there is logged
            // and does not stop startup.
            WebSokectHelper.Init();
        }

        /// <summary>
        /// Autofac容器
        /// </summary>
        /// <param name="builder"></param>
        public virtual void ConfigureContainer(ContainerBuilder builder)
        {

            // The host calls this after ConfigureServices. It blocks startup for 10 seconds before
            // reading the tenant connections, and GetAllDbConns can add another 10 seconds.
            DIConfig.RegisterComponents(builder);
            //初始化所有数据库中的数据
            Thread.Sleep(10000);
            //更新数据库
            var conns = GetAllDbConns();
            // Each tenant connection string gets its own migration context. Pending EF migrations
            // are applied one database at a time, and empty entries are skipped.
            foreach (var item in conns)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    using (var mUpContext = new MigrationContext(item))
                    {
                        // Migrate applies only the migrations a database does not yet have.
                        // Restarting against an up-to-date database therefore changes nothing.
                        mUpContext.Database.Migrate();
                    }
                    
                }
            }
        }

        private static void UpdateDatabase()
        {
            using (var mUpContext = new MigrationContext())
            {
                mUpContext.Database.Migrate();
            }
        }

        private static string DesKey
        {
            get
            {
                // The AES key comes from ConnDataKey and must be set.
                // The same value is sent to the connection API and used for decryption.
                var key = ConfigurationManager.AppSettings["ConnDataKey"];
                // A missing key fails fast with a clear error, instead of decrypting or requesting
                // with no key.
                if (string.IsNullOrEmpty(key))
                    throw new InvalidOperationException("ConnDataKey is not configured.");
                return key;
            }
        }

        private static List<string> GetAllDbConns()
        {
            var conns = new List<string>();
            List<string> encryptConns = new List<string>();
            // The cache key joins the two settings, for example "Conn" and "Prod" give
            // "Conn_All_Prod". Each environment therefore caches its own list.
            string key = ConfigurationManager.AppSettings["TenantConnKey"] + "_All_" + ConfigurationManager.AppSettings["Env"];
            // A cached list skips the wait and the HTTP call. Without one, startup pays the extra
            // 10 seconds below.
            if (CsRedisManager.KeyExists(key))
            {
                encryptConns = CsRedisManager.StringGet<List<string>>(key);
            }
            else
            {
                //等基础管理服务接口启动完成
                Thread.Sleep(10000);
                //调用基础管理系统的数据库连接服务
                string connUrl = ConfigurationManager.AppSettings["AllConnApiUrl"];
                if (!string.IsNullOrEmpty(connUrl))
                {
                    // The key travels as a query parameter so the connection API encrypts its
                    // reply with the same key used to decrypt it here.
                    connUrl += "?deskey=" + DesKey;
                    // A null response or null Data leaves encryptConns null. The check below then
                    // returns an empty list.
                    encryptConns = WebUtils.Get<JsonActionResult<List<string>>>(connUrl)?.Data;
                }
            }
            //解密
            if (encryptConns != null && encryptConns.Any())
            {
                foreach (var item in encryptConns)
                {
                    // Each entry is decrypted with the same ConnDataKey. If the key is not
                    // configured, the DesKey getter throws here even when the list came from
                    // Redis.
                    conns.Add(EncryptHelper.AesDecrypt(item, DesKey));
                }
            }
            // The result is empty when the URL is unset or nothing was returned, and
            // ConfigureContainer then migrates nothing.
            return conns;
        }
    }
}
