/*
 * Sends EF Core log messages at Information level or above to the log4net logger named SqlLog,
 * whatever their category.
 */
using log4net;
using Microsoft.Extensions.Logging;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// EF 的 SQL 日志写入 log4net 的 SqlLog
    /// </summary>
    public class EFDbContextLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// Each category gets a new logger, but all of them write to the same static log4net
        /// logger.
        /// </summary>
        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName) => new SqlLogger();

        public void Dispose()
        {
        }

        private class SqlLogger : Microsoft.Extensions.Logging.ILogger
        {
            private static readonly ILog SqlLog = LogManager.GetLogger(typeof(EFDbContextLoggerProvider).Assembly, "SqlLog");

            /// <summary>
            /// Scopes are not supported; null is returned.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Information;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (IsEnabled(logLevel))
                    SqlLog.Info(formatter(state, exception));
            }
        }
    }
}
