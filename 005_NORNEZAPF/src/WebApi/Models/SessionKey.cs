namespace NORNEZA.PF.WebApi.Models
{
    /// <summary>
    /// 会话的键定义
    /// </summary>
    public class SessionKey
    {
        /// <summary>
        /// 存储生成的验证码
        /// </summary>
        public const string VERIFY_CODE = "SolvoRia_VERIFY_CODE";
        /// <summary>
        /// 存储生成的短信验证码
        /// </summary>
        public const string VERIFY_MESSAGE_CODE = "SolvoRia_MESSAGE_CODE";

        
    }
}
