/*
 * An exception whose Message is exactly the code passed in.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 业务错误，消息为错误码
    /// </summary>
    public class BusinessException : Exception
    {
        public BusinessException(string code) : base(code)
        {
        }
    }
}
