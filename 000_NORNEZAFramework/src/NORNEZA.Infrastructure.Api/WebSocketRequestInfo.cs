namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// WebSocket 客户端发来的一条完整文本消息
    /// </summary>
    public class WebSocketRequestInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="body">消息内容</param>
        public WebSocketRequestInfo(string body)
        {
            Body = body;
        }

        /// <summary>
        /// 消息内容（UTF-8 解码后的文本）
        /// </summary>
        public string Body { get; }
    }
}
