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
        /// 记一条系统日志并保存：标题、内容、数据记为 LOG_TITLE、LOG_DATA、EXT_DATA
        /// </summary>
        void AddLog(Guid orgId, Guid userId, PFSysLogTypeEnum logType, string formCode, string title, string content, string data);

        /// <summary>
        /// 记登录或登出（logType 为其类型）
        /// </summary>
        void AddLoginOut(Guid userId, int logType);

        /// <summary>
        /// 记新增：表（或表单编号）、动作、备注、调用的地址
        /// </summary>
        void AddAddLog(Guid userId, string tableName, string action, string remark, string callUrl);

        /// <summary>
        /// 记修改
        /// </summary>
        void AddEditLog(Guid userId, string tableName, string action, string remark, string callUrl);

        /// <summary>
        /// 记删除
        /// </summary>
        void AddDeleteLog(Guid userId, string tableName, string action, string remark, string callUrl);

        /// <summary>
        /// 记其他操作
        /// </summary>
        void AddOtherLog(Guid userId, string tableName, string action, string remark, string callUrl);
    }
}
