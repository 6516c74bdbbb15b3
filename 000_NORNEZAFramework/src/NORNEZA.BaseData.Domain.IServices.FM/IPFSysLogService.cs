using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 操作日志服务
    /// </summary>
    public interface IPFSysLogService : IDomainService
    {
        /// <summary>
        /// 记一条系统日志并保存
        /// </summary>
        void AddLog(Guid orgId, Guid userId, PFSysLogTypeEnum logType, string formCode, string title, string content, string data);
    }
}
