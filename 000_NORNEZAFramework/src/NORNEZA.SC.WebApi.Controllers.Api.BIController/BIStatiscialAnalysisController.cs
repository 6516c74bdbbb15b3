/*
 * Supplies the statistics controller with its data access. Each repository property builds a new
 * EntityRepository over CommonService, some also passing a navigation name such as
 * Nav_OperationStep or Nav_User. GetRequestHeaderValue turns a JSON request header into a typed
 * object and falls back to a new instance.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.BI;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Newtonsoft.Json;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析：方案未完成（GetPlanUnFinishAnalysis）所用的服务与仓储
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 服务与仓储
        /// <summary>简报统计</summary>
        private IBIService _statistics => serviceContext.BIService;

        /// <summary>用户（带部门）</summary>
        private EntityRepository<T_FM_USER> UserManager => new EntityRepository<T_FM_USER>(CommonService, "Nav_Department");
        /// <summary>
        /// These properties are expression-bodied, so every read returns a new repository; callers
        /// wanting one instance across several queries should hold it in a local variable.
        /// </summary>
        private EntityRepository<T_HM_FILE_PUBLISH> FilePublishRepository => new EntityRepository<T_HM_FILE_PUBLISH>(CommonService);
        private EntityRepository<T_FO_CURRENT_CLASS_RECORD> CheckRecordRepository => new EntityRepository<T_FO_CURRENT_CLASS_RECORD>(CommonService);
        private EntityRepository<T_FO_CHANGE_SHIFT_RECORD> ChangeShiftRecordRepository => new EntityRepository<T_FO_CHANGE_SHIFT_RECORD>(CommonService);
        private EntityRepository<T_FO_TEAM_ACTIVITY> TAActivityRepository => new EntityRepository<T_FO_TEAM_ACTIVITY>(CommonService, "Nav_User");
        private EntityRepository<T_FO_PRE_SHIFT_MEETING_RECORD> PreShiftMeetingRecordRepository => new EntityRepository<T_FO_PRE_SHIFT_MEETING_RECORD>(CommonService);
        private EntityRepository<T_FO_JOB_EVENT_RECORD> JobEventRecordRepository => new EntityRepository<T_FO_JOB_EVENT_RECORD>(CommonService, "Nav_OperationStep");
        private EntityRepository<T_FO_PRE_OPER_SCH> PreOperSchRepository => new EntityRepository<T_FO_PRE_OPER_SCH>(CommonService);
        private EntityRepository<T_HM_NOTICE_RELEASE> NoticeReleaseRepository => new EntityRepository<T_HM_NOTICE_RELEASE>(CommonService);
        private EntityRepository<T_FO_CRUCIAL_LICENSE_JOB> CrucialLicenseJobRepository => new EntityRepository<T_FO_CRUCIAL_LICENSE_JOB>(CommonService, "Nav_OperationStep");
        private EntityRepository<T_FO_TECH_DISCLOSURE_FROM> TechDisclosureFormRepository => new EntityRepository<T_FO_TECH_DISCLOSURE_FROM>(CommonService, "Nav_OperationStep");
        private EntityRepository<T_FO_JOB_ACTIVITY_RECORD> JobActivityRecordRepository => new EntityRepository<T_FO_JOB_ACTIVITY_RECORD>(CommonService, "Nav_OperationStep");
        private EntityRepository<T_BS_SAFE_CHECK> SafeCheckRepository => new EntityRepository<T_BS_SAFE_CHECK>(CommonService);

        /// <summary>
        /// 请求头 name 中的 JSON 值；头中不是 JSON 时为缺省值
        /// </summary>
        private T GetRequestHeaderValue<T>(string name) where T : new()
        {
            // A missing header indexes to an empty value whose ToString is an empty string, which
            // then falls back to new T().
            var value = Request.Headers[name].ToString();
            // Only a value starting with '{' after leading whitespace is parsed. For example, '
            // {"a":1}' is deserialized, while '[1]' or plain text yields new T(). Text that starts
            // with '{' but is not valid JSON makes DeserializeObject throw.
            return value.TrimStart().StartsWith("{") ? JsonConvert.DeserializeObject<T>(value) : new T();
        }
        #endregion
    }
}
