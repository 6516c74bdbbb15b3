/*
 * Starts the application by building the default web host and running it. AddAutofac installs
 * Autofac's service provider factory, which makes the host also call Startup.ConfigureContainer,
 * in addition to ConfigureServices and Configure.
 */
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;

namespace NORNEZA.PF.WebApi
{
    /// <summary>
    /// 主程序入口
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 主程序
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            // Build composes the host from Startup, and Run blocks the calling thread until the
            // host shuts down.
            CreateWebHostBuilder(args)
           .Build()
           .Run();
        }

        /// <summary>
        /// 建立主机配置
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static IWebHostBuilder CreateWebHostBuilder(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .ConfigureServices(services => services.AddAutofac())
                .UseStartup<Startup>();
    }
}
