/*
 * Starts the WebSocket server on the configured port. Opening, message and closing events go to
 * WebSocketService. Startup.Configure calls this last.
 */
using NORNEZA.BaseData.Services.Services.EX;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.Infrastructure.EF;
using System;

namespace NORNEZA.PF.WebApi.Utils
{
    public static class WebSokectHelper
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            var port = LibUtils.ToInt(ConfigurationManager.AppSettings["WebSocketPort"]);
            try
            {
                // Each lambda forwards one server event to the matching WebSocketService handler:
                // open, message or close.
                WebSocketServiceHelper.InitService(port,
                    clientInfo => WebSocketService.OnOpenWebSocket(clientInfo),
                    (clientInfo, requestInfo) => WebSocketService.OnMessageWebSocket(clientInfo, requestInfo),
                    (userId, clientInfo) => WebSocketService.OnCloseWebSocket(userId, clientInfo));
            }
            catch (Exception ex)
            {
                // Only the message is logged. The web API keeps running without the WebSocket
                // server.
                LoggerManager.GetLogger("Application").Error("WebSocket初始化错误：" + ex.Message);
            }
        }
    }
}
