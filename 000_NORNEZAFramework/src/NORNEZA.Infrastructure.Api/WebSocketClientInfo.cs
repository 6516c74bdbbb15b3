using System.Net.WebSockets;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// WebSocket 客户端连接信息：一个已连接的客户端（一条 WebSocket 连接）
    /// </summary>
    public class WebSocketClientInfo
    {
        /// <summary>
        /// 由 WebSocketServiceHelper 在连接建立时创建
        /// </summary>
        internal WebSocketClientInfo(WebSocket socket)
        {
            Socket = socket;
        }

        /// <summary>
        /// 连接本身
        /// </summary>
        internal WebSocket Socket { get; }

        /// <summary>
        /// 客户端所属用户；客户端发送用户 ID 之前为 null
        /// </summary>
        public Guid? UserId { get; set; }
    }
}
