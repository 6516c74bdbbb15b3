using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using NORNEZA.Infrastructure.Core.Utils;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// WebSocket 服务：在给定端口上启动一个独立的 Kestrel 服务（ASP.NET Core 自带的 WebSocket 中间件），
    /// 维护已连接的客户端列表 <see cref="ClintInfos"/>，并把连接、消息、断开事件交给调用方的处理函数。
    /// <para>
    /// 连接：<c>ws://主机:端口/</c>（任意路径均可），监听所有地址（IPv4/IPv6 any）。
    /// </para>
    /// <para>
    /// 客户端如何表明身份：连接后发送一条文本消息，内容为用户 ID（Guid 字符串，如
    /// <c>"3f2504e0-4f89-11d3-9a0c-0305e82c3301"</c>）；<c>WebSocketService.OnMessageWebSocket</c>
    /// 据此设置该客户端的 <see cref="WebSocketClientInfo.UserId"/>。发送用户 ID 之前 UserId 为 null。
    /// </para>
    /// </summary>
    public static class WebSocketServiceHelper
    {
        /// <summary>
        /// One lock guards every read and write of clients, because each connection is served on
        /// its own request.
        /// </summary>
        private static readonly object clientsLock = new object();
        private static readonly List<WebSocketClientInfo> clients = new List<WebSocketClientInfo>();

        /// <summary>
        /// 当前已连接的客户端（调用时的快照，可安全地遍历、筛选）
        /// </summary>
        public static IReadOnlyList<WebSocketClientInfo> ClintInfos
        {
            get
            {
                lock (clientsLock)
                {
                    // A copy is returned so callers can iterate while clients connect or
                    // disconnect.
                    return clients.ToList();
                }
            }
        }

        /// <summary>
        /// 启动 WebSocket 服务：绑定端口后即返回，服务在后台运行。
        /// 端口无效（未配置即 0）或绑定失败时抛出异常，由调用方记录。
        /// </summary>
        /// <param name="port">监听端口</param>
        /// <param name="onOpen">客户端连接建立</param>
        /// <param name="onMessage">收到客户端的一条文本消息</param>
        /// <param name="onClose">客户端断开（参数为断开时的 UserId 与客户端）</param>
        public static void InitService(int port, Action<WebSocketClientInfo> onOpen,
            Action<WebSocketClientInfo, WebSocketRequestInfo> onMessage,
            Action<Guid?, WebSocketClientInfo> onClose)
        {
            // Zero is rejected, so an unconfigured port fails here instead of binding a dynamic
            // one.
            if (port <= 0 || port > 65535)
                throw new ArgumentOutOfRangeException(nameof(port), port, "WebSocket端口未配置或无效");

            // The empty builder gives a separate host with Kestrel only and none of the default
            // configuration or logging.
            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore();
            builder.WebHost.ConfigureKestrel(options => options.ListenAnyIP(port));
            var app = builder.Build();
            // Ping frames go out every 30 seconds so idle connections keep traffic flowing.
            app.UseWebSockets(new WebSocketOptions { KeepAliveInterval = TimeSpan.FromSeconds(30) });
            app.Run(async context =>
            {
                // Plain HTTP requests on this port get 400 and nothing else.
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    return;
                }
                // The socket is disposed once ServeClientAsync returns, even when the loop left by
                // an exception.
                using (var socket = await context.WebSockets.AcceptWebSocketAsync())
                {
                    await ServeClientAsync(new WebSocketClientInfo(socket), onOpen, onMessage, onClose, context.RequestAborted);
                }
            });
            // StartAsync 在端口绑定后返回，服务之后在后台处理连接
            try
            {
                // This blocks until binding finishes so bind errors reach the caller. The host is
                // disposed before the error is rethrown.
                app.StartAsync().GetAwaiter().GetResult();
            }
            catch
            {
                ((IDisposable)app).Dispose();
                throw;
            }
        }

        /// <summary>
        /// 向客户端发送一条文本消息；已断开或发送失败的客户端跳过（记录日志）
        /// </summary>
        /// <param name="clientInfos">客户端</param>
        /// <param name="message">消息</param>
        public static void SendMessage(IEnumerable<WebSocketClientInfo> clientInfos, string message)
        {
            // The message is encoded once and the same bytes go to every recipient.
            var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(message));
            foreach (var clientInfo in clientInfos ?? Enumerable.Empty<WebSocketClientInfo>())
            {
                // Null entries and sockets that are not Open are skipped.
                if (clientInfo?.Socket == null || clientInfo.Socket.State != WebSocketState.Open)
                    continue;
                Invoke("Send", () =>
                {
                    // 同一连接同一时刻只能有一个发送
                    lock (clientInfo)
                    {
                        // The send is waited on synchronously because a lock cannot span an await,
                        // and a socket allows one outstanding send.
                        clientInfo.Socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                    }
                });
            }
        }

        /// <summary>
        /// 登记客户端（WebSocketService.OnOpenWebSocket 调用）
        /// </summary>
        internal static void AddClient(WebSocketClientInfo clientInfo)
        {
            lock (clientsLock)
            {
                // Adding the same client twice keeps a single entry.
                if (!clients.Contains(clientInfo))
                    clients.Add(clientInfo);
            }
        }

        /// <summary>
        /// 移除客户端（WebSocketService.OnCloseWebSocket 调用）
        /// </summary>
        internal static void RemoveClient(WebSocketClientInfo clientInfo)
        {
            lock (clientsLock)
            {
                clients.Remove(clientInfo);
            }
        }

        /// <summary>
        /// 一个连接的生命周期：打开 → 逐条接收消息 → 断开
        /// </summary>
        private static async Task ServeClientAsync(WebSocketClientInfo clientInfo, Action<WebSocketClientInfo> onOpen,
            Action<WebSocketClientInfo, WebSocketRequestInfo> onMessage, Action<Guid?, WebSocketClientInfo> onClose,
            CancellationToken aborted)
        {
            var socket = clientInfo.Socket;
            try
            {
                Invoke("OnOpen", () => onOpen?.Invoke(clientInfo));
                // Frames arrive in chunks of up to 4096 bytes and collect in message until
                // EndOfMessage. A 10000-byte text message takes three receives (4096+4096+1808)
                // and is handled once.
                var buffer = new byte[4096];
                using (var message = new MemoryStream())
                {
                    while (socket.State == WebSocketState.Open)
                    {
                        var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), aborted);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            // When the client started the close, this reply completes the
                            // handshake. In any other state no reply is sent.
                            if (socket.State == WebSocketState.CloseReceived)
                                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, aborted);
                            break;
                        }
                        // Close frames break out before this point, so only data frames are
                        // buffered.
                        message.Write(buffer, 0, result.Count);
                        if (!result.EndOfMessage)
                            continue;
                        // 只处理文本消息，二进制消息忽略
                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            // GetBuffer avoids a copy. The length limits decoding to the bytes
                            // written, since the buffer may be larger.
                            var body = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                            Invoke("OnMessage", () => onMessage?.Invoke(clientInfo, new WebSocketRequestInfo(body)));
                        }
                        // The buffer is reset after every complete message, binary ones included,
                        // so the next message starts empty.
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception ex) when (ex is WebSocketException || ex is OperationCanceledException || ex is IOException)
            {
                // 客户端异常断开，按断开处理
            }
            finally
            {
                // This runs on every exit, including a normal close, an abort or an error. UserId
                // is read at that moment and is null if the client never sent one.
                Invoke("OnClose", () => onClose?.Invoke(clientInfo.UserId, clientInfo));
            }
        }

        /// <summary>
        /// 调用处理函数；其异常记录日志，不中断连接
        /// </summary>
        private static void Invoke(string name, Action handler)
        {
            try
            {
                // Handler exceptions are logged and swallowed, so a failing onMessage never ends
                // the receive loop.
                handler();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger("Application").Error("WebSocket " + name + " 处理错误：" + ex.Message, ex);
            }
        }
    }
}
