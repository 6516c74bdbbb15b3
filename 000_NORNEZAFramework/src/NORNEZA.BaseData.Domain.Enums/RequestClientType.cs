using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 请求的客户端类型（请求头 RequestType）
    /// </summary>
    public enum RequestClientType
    {
        /// <summary>
        /// 电脑端
        /// </summary>
        [Description("电脑端")]
        PC = 1,

        /// <summary>
        /// 手机端
        /// </summary>
        [Description("手机端")]
        PDA = 2,
    }
}
