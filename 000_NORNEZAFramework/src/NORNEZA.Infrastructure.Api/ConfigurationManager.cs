using Microsoft.Extensions.Configuration;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 配置：appsettings.json 的各节
    /// </summary>
    public static class ConfigurationManager
    {
        private static IConfiguration configuration;

        /// <summary>
        /// 注册配置
        /// </summary>
        public static void Register(IConfiguration config)
        {
            configuration = config;
        }

        /// <summary>
        /// AppSettings 节
        /// </summary>
        public static IConfigurationSection AppSettings => configuration.GetSection("AppSettings");

        /// <summary>
        /// ConnectionStrings 节
        /// </summary>
        public static IConfigurationSection ConnectionStrings => configuration.GetSection("ConnectionStrings");

        /// <summary>
        /// RedisStrings 节
        /// </summary>
        public static IConfigurationSection RedisStrings => configuration.GetSection("RedisStrings");

        /// <summary>
        /// WexinSettings 节
        /// </summary>
        public static IConfigurationSection WexinSettings => configuration.GetSection("WexinSettings");
    }
}
