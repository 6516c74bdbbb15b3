using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// WebSocket 客户端连接信息：一个已连接的客户端（一条 WebSocket 连接）
    /// </summary>
    public class WebSocketClientInfo
    {
        /// <summary>
        /// 发送超时：客户端不接收时不让调用方一直等待
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// 一条 WebSocket 同一时刻只允许一个发送
        /// </summary>
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);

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

        /// <summary>
        /// 向该客户端发送一条文本消息（UTF-8）。连接已不在打开状态、发送失败或超时返回 false，不抛出异常，
        /// 以便向多个客户端推送时一个断开的客户端不影响其他客户端。
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <returns>是否已发出</returns>
        public bool Send(string message)
        {
            if (Socket.State != WebSocketState.Open)
                return false;
            var bytes = Encoding.UTF8.GetBytes(message ?? string.Empty);
            using (var cts = new CancellationTokenSource(SendTimeout))
            {
                try
                {
                    sendLock.Wait(cts.Token);
                    try
                    {
                        Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, cts.Token)
                            .GetAwaiter().GetResult();
                        return true;
                    }
                    finally
                    {
                        sendLock.Release();
                    }
                }
                catch (Exception ex) when (ex is WebSocketException || ex is OperationCanceledException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return false;
                }
            }
        }
    }
}
