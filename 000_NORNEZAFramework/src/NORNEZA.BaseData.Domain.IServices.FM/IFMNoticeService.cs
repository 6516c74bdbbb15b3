using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 短信通知服务
    /// </summary>
    public interface IFMNoticeService : IDomainService
    {
        /// <summary>
        /// 发送待发的通知（按数据ID或批次KEY）
        /// </summary>
        bool SendMsg(NOTICETYPE noticeType, Guid? dataId, Guid? key);
    }
}
