/*
 * Registers the shared data, service, session and cache components in an Autofac container. SQL
 * logging components are added only when the isSqlLog setting is present and true. Most services
 * get one instance per lifetime scope. EfDbContext is resolved as IUnitOfWork with property
 * injection, and RedisManager is one shared instance.
 */
using Autofac;
using Microsoft.Extensions.Logging;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.Api;
using System.Reflection;
using Module = Autofac.Module;
using System.Collections.Generic;
using System.Linq;
using System;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 服务注册
    /// </summary>
    public static class BaseServiceRegister
    {
        /// <summary>
        /// 容器注册方法
        /// </summary>
        /// <param name="builder"></param>
        public static void RegisterComponents(this ContainerBuilder builder)
        {
            string isSqlLog = ConfigurationManager.AppSettings["isSqlLog"];
            if (!string.IsNullOrEmpty(isSqlLog))
            {
                // bool.Parse accepts only "true" or "false", ignoring case, so a value such as
                // "yes" throws and stops registration.
                if (bool.Parse(isSqlLog))
                {
                    builder.RegisterType<EFDbContextLoggerProvider>().As<ILoggerProvider>().InstancePerLifetimeScope();
                    builder.RegisterType<LoggerFactory>().As<ILoggerFactory>().InstancePerLifetimeScope();
                    builder.RegisterType<EfDbContext>().PropertiesAutowired();
                }
            }
            builder.RegisterType<Repository>().As<IRepository>().InstancePerLifetimeScope();
            builder.RegisterType<CommonService>().As<ICommonService>().InstancePerLifetimeScope();

            builder.RegisterType<DomainServiceBase>().As<IDomainService>().InstancePerLifetimeScope();
            // With a per-scope lifetime, the session headers are read once per scope, when the
            // provider is first resolved.
            builder.RegisterType<AspNetSessionProvider>().As<ISessionProvider>().InstancePerLifetimeScope();
            builder.RegisterType<EfDbContext>().As<IUnitOfWork>().PropertiesAutowired();
            builder.RegisterType<RedisManager>().SingleInstance();
        }

        private static string[] GetRedisConnects()
        {
            var redisConnect = ConfigurationManager.RedisStrings["RedisConnectionString"];
            var listConnect = redisConnect.Split(",");
            List<string> newListConnect = new List<string>();
            foreach (var connect in listConnect)
            {
                // Each host gets the same options: "h1:6379,h2:6379" yields two strings, each
                // ending in ",defaultDatabase=0,poolsize=100,writeBuffer=10240".
                newListConnect.Add(connect + ",defaultDatabase=0,poolsize=100,writeBuffer=10240");
            }
            return newListConnect.ToArray();
        }
    }
}
