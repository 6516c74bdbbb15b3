/*
 * Action filter that writes one Info entry before the marked action runs, through a single static
 * log4net logger.
 */
using log4net;
using Microsoft.AspNetCore.Mvc.Filters;
using Newtonsoft.Json;

namespace NORNEZA.SC.WebApi.Filters
{
    /// <summary>
    /// 操作日志：动作执行时记下其说明与类型（logArguments 时连同参数）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LogAttribute : ActionFilterAttribute
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LogAttribute));

        public LogAttribute(string description, string logType, bool logArguments)
        {
            Description = description;
            LogType = logType;
            LogArguments = logArguments;
        }

        public string Description { get; }

        public string LogType { get; }

        public bool LogArguments { get; }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            // Arguments are serialized with Json.NET only when LogArguments is set; otherwise the
            // entry is the type, a space and the description.
            Logger.Info(LogType + " " + Description + (LogArguments ? " " + JsonConvert.SerializeObject(context.ActionArguments) : ""));
        }
    }
}
