using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;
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
        /// 建立主机配置：控制器为库中的与本程序的 HomeController（005 的 HomeController 属 PF 程序）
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
            parts.ApplicationParts.Add(new AssemblyPart(typeof(Startup).Assembly));
            parts.ApplicationParts.Add(new AssemblyPart(typeof(NORNEZA.Infrastructure.Api.AppContext).Assembly));
            parts.FeatureProviders.Add(new OwnHomeControllerProvider());
            return parts;
        }

        /// <summary>
        /// 控制器：除 PF 程序的 HomeController 外
        /// </summary>
        private class OwnHomeControllerProvider : ControllerFeatureProvider
        {
            protected override bool IsController(TypeInfo typeInfo)
                => base.IsController(typeInfo) && typeInfo.AsType() != typeof(NORNEZA.PF.WebApi.Controllers.HomeController);
        }
    }
}
