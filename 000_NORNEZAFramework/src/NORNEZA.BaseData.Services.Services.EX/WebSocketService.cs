using NORNEZA.Infrastructure.Api;

namespace NORNEZA.BaseData.Services.Services.EX
{
    /// <summary>
    /// WebSocket 事件处理：维护 WebSocketServiceHelper.ClintInfos
    /// </summary>
    public static class WebSocketService
    {
        /// <summary>
        /// 客户端连接：登记到客户端列表（此时 UserId 为 null）
        /// </summary>
        /// <param name="clientInfo">客户端</param>
        public static void OnOpenWebSocket(WebSocketClientInfo clientInfo)
        {
            WebSocketServiceHelper.AddClient(clientInfo);
        }

        /// <summary>
        /// 收到消息：内容是用户 ID（Guid）时，记为该客户端的用户；其他内容忽略
        /// </summary>
        /// <param name="clientInfo">客户端</param>
        /// <param name="requestInfo">消息</param>
        public static void OnMessageWebSocket(WebSocketClientInfo clientInfo, WebSocketRequestInfo requestInfo)
        {
            if (Guid.TryParse(requestInfo?.Body?.Trim(), out var userId))
                clientInfo.UserId = userId;
        }

        /// <summary>
        /// 客户端断开：从客户端列表中移除
        /// </summary>
        /// <param name="userId">断开时该客户端的用户</param>
        /// <param name="clientInfo">客户端</param>
        public static void OnCloseWebSocket(Guid? userId, WebSocketClientInfo clientInfo)
        {
            WebSocketServiceHelper.RemoveClient(clientInfo);
        }
    }
}
