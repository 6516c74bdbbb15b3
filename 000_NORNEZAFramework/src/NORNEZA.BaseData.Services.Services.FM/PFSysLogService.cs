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
                TITLE = title,
                CONTENT = content,
                DATA = data,
            });
            commonService.Commit();
        }
    }
}
