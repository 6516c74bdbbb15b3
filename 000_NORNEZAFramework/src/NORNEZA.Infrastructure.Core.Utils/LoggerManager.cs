using log4net;

namespace NORNEZA.Infrastructure.Core.Utils
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class LoggerManager
    {
        /// <summary>
        /// log4net.config 中的命名日志
        /// </summary>
        public static ILog GetLogger(string name) => LogManager.GetLogger(typeof(LoggerManager).Assembly, name);
    }
}
