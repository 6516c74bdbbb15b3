using System.ComponentModel;
namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 短信通知的发送状态
    /// </summary>
    public enum FMNoticeStatus
    {
        Yes = 1,

        /// <summary>
        /// 待发送
        /// </summary>
        [Description("待发送")]
        WAIT = 0,
    }
}
