/*
 * Starts the FM Web API on the default web host with Autofac, handing MVC a prebuilt
 * ApplicationPartManager so controllers come from this assembly and from the assembly holding
 * AppContext. The manager is registered during host service setup, before Startup's services are
 * configured.
 */
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NORNEZA.FM.WebApi
{
    /// <summary>
    /// FM 接口主程序入口
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 主程序
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            CreateWebHostBuilder(args).Build().Run();
        }

        /// <summary>
        /// 建立主机配置：控制器为库中的与本程序的；本程序自有同名控制器（HomeController、ValuesController）时不取库中的
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static IWebHostBuilder CreateWebHostBuilder(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .ConfigureServices(services => services.AddAutofac().AddSingleton(ControllerParts()))
                .UseStartup<Startup>();

        private static ApplicationPartManager ControllerParts()
        {
            var parts = new ApplicationPartManager();
            // Name clashes are settled by the feature provider below, not by the order of these
            // parts.
            parts.ApplicationParts.Add(new AssemblyPart(typeof(Startup).Assembly));
            parts.ApplicationParts.Add(new AssemblyPart(typeof(NORNEZA.Infrastructure.Api.AppContext).Assembly));
            parts.FeatureProviders.Add(new OwnControllersFirst());
            return parts;
        }

        /// <summary>
        /// 控制器：库中与本程序控制器同名的（PF 程序的）不取
        /// </summary>
        private class OwnControllersFirst : ControllerFeatureProvider
        {
            /// <summary>
            /// Built once, from every type in this assembly whose name ends in "Controller", nested
            /// types included; only names are kept, so namespaces play no part.
            /// </summary>
            private static readonly HashSet<string> Own = new HashSet<string>(typeof(Startup).Assembly.GetTypes().Where(t => t.Name.EndsWith("Controller")).Select(t => t.Name));

            /// <summary>
            /// A library type named like a local one is dropped, so a library ValuesController is
            /// skipped while the local ValuesController stays.
            /// </summary>
            protected override bool IsController(TypeInfo typeInfo)
                => base.IsController(typeInfo) && (typeInfo.Assembly == typeof(Startup).Assembly || !Own.Contains(typeInfo.Name));
        }
    }
}
