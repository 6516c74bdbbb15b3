/*
 * Writes rows into the system log table, stamps LOG_TIME with the server's local time, and commits
 * each row as soon as it is staged. One entry point fills the organisation and the LOG_ columns
 * from explicit arguments. The others funnel through a private helper that takes the log type from
 * the enum and stores the table name, action, remark and call URL.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 操作日志服务：系统日志（T_PF_SYS_LOG）
    /// </summary>
    public class PFSysLogService : DomainServiceBase, IPFSysLogService
    {
        private readonly ICommonService commonService;

        public PFSysLogService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public void AddLog(Guid orgId, Guid userId, PFSysLogTypeEnum logType, string formCode, string title, string content, string data)
        {
            commonService.AddEntityNoCommit(new T_PF_SYS_LOG
            {
                ORG_ID = orgId,
                USER_ID = userId,
                LOG_TYPE = (int)logType,
                LOG_TIME = DateTime.Now,
                FORM_CODE = formCode,
                LOG_TITLE = title,
                LOG_DATA = content,
                EXT_DATA = data,
            });
            commonService.Commit();
        }

        /// <summary>
        /// logType is the caller's raw integer and is passed on unchecked. The table, action,
        /// remark and URL stay null.
        /// </summary>
        public void AddLoginOut(Guid userId, int logType) => Add(userId, logType, null, null, null, null);

        /// <summary>
        /// The four wrappers differ only in the enum value cast to int for LOG_TYPE. Each one saves
        /// immediately because the helper commits.
        /// </summary>
        public void AddAddLog(Guid userId, string tableName, string action, string remark, string callUrl)
            => Add(userId, (int)PFSysLogTypeEnum.新增, tableName, action, remark, callUrl);

        public void AddEditLog(Guid userId, string tableName, string action, string remark, string callUrl)
            => Add(userId, (int)PFSysLogTypeEnum.修改, tableName, action, remark, callUrl);

        public void AddDeleteLog(Guid userId, string tableName, string action, string remark, string callUrl)
            => Add(userId, (int)PFSysLogTypeEnum.删除, tableName, action, remark, callUrl);

        public void AddOtherLog(Guid userId, string tableName, string action, string remark, string callUrl)
            => Add(userId, (int)PFSysLogTypeEnum.其他, tableName, action, remark, callUrl);

        /// <summary>
        /// 一条操作日志：FORM_CODE 为表或表单编号，TITLE 为动作，CONTENT 为备注，DATA 为调用的地址
        /// </summary>
        private void Add(Guid userId, int logType, string tableName, string action, string remark, string callUrl)
        {
            // Only the user, type, time and the four text columns are set on this path. ORG_ID is
            // left unset.
            commonService.AddEntityNoCommit(new T_PF_SYS_LOG
            {
                USER_ID = userId,
                LOG_TYPE = logType,
                LOG_TIME = DateTime.Now,
                FORM_CODE = tableName,
                TITLE = action,
                CONTENT = remark,
                DATA = callUrl,
            });
            commonService.Commit();
        }
    }
}
