namespace NORNEZA.Infrastructure.EF.Extensions
{
    /// <summary>
    /// 按连接的上下文设置
    /// </summary>
    public class ConnectionSettings
    {
        /// <summary>
        /// 连接串前缀
        /// </summary>
        public string ConnectionPrefix { get; set; }
    }
}
