/*
 * Serves the crucial license job ticket to callers over three POST endpoints, each reading the job
 * ID from the filter's "ID" rule and loading the job with related data. GetEdit relies on eager
 * loading alone. FullGetOld and FullGet add separate, column-limited queries for the ticket's
 * persons and its pre-operation scheme files. Every endpoint ends the same way: a job whose
 * IS_PUBLISH is Reject gets its CONTEXT filled from the approval callback service. The
 * constructor's injected services are kept in private properties for these endpoints.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Enum;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.IServices;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 关键作业票控制器
    /// </summary>
    [Route("api/FO/FOCrucialLicenseJob")]
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        #region 注入服务
        /// <summary>
        /// 编码规则
        /// </summary>
        /// <value></value>
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// 消息服务
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// 日志服务
        /// </summary>
        private IPFSysLogService SysLogService { get; set; }

        /// <summary>
        /// 审批回调服务
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// 部门数服务
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// CrucialLicenseJobController构造函数
        /// </summary>
        /// <param name="codeRuleService"></param>
        /// <param name="notificationTaskService"></param>
        /// <param name="sysLogService"></param>
        /// <param name="approveCallBackService"></param>
        /// <param name="departmentService"></param>
        public CrucialLicenseJobController(IPFCodeRuleService codeRuleService,
                    IFMNotificationTaskService notificationTaskService,
                    IPFSysLogService sysLogService, IPFApproveCallBackService approveCallBackService,
                    IFMDepartmentService departmentService)
        {
            // Each injected service is kept in a private property so every endpoint in this
            // partial class reads the same instance.
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            SysLogService = sysLogService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }
        #endregion

        /// <summary>
        /// mes传入接口用于修改表数据 只能预填
        /// </summary>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB> GetEdit([FromBody] KeywordFilter filter)
        {
            // The filter must carry a rule whose Field is exactly "ID", because its Value is read
            // straight away.
            return SafeExecute(() =>
            {
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();//作业票任务ID

                if (string.IsNullOrEmpty(id)) this.ThrowError("060010"); //未找到作业票主键
                // Each string is a navigation path to load with the job. For example, the final
                // path follows the scheme to its file records, then their image files, then the
                // stored file.
                T_FO_CRUCIAL_LICENSE_JOB job = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(id, "Nav_CrucialLicensePerson", "Nav_CrucialLicensePerson.Nav_User", "Nav_CrucialLicensePerson.Nav_User.Nav_Department", "Nav_OperationStep", "Nav_ApplyUser", "Nav_MonitorUser", "Nav_JobScheme", "Nav_JobScheme.Nav_PreOperSchFile", "Nav_JobScheme.Nav_PreOperSchFile.Nav_ImgFile", "Nav_JobScheme.Nav_PreOperSchFile.Nav_ImgFile.Nav_File"
                        );
                // When no job matches the ID, null is returned as the result and no reject text is
                // looked up.
                if (job != null)
                {
                    // Only rejected tickets need CONTEXT, so published or draft tickets keep
                    // whatever CONTEXT was stored.
                    if (job.IS_PUBLISH == BizBillStatus.Reject)
                    {
                        job.CONTEXT = ApproveCallBackService.RejectContent(job.ID);
                    }
                }
                return job;
            });
        }

        /// <summary>
        /// java传入参数用于显示在前端页面
        /// </summary>
        [HttpPost]
        [Route("FullGetOld")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB> FullGetOld([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The empty check below catches an "ID" rule with an empty value, which is
                // reported with error 060010.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();//作业票任务ID

                if (string.IsNullOrEmpty(id)) this.ThrowError("060010"); //未找到作业票主键
                T_FO_CRUCIAL_LICENSE_JOB job = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(id,"Nav_OperationStep","Nav_ApplyUser","Nav_MonitorUser","Nav_SafeConfirms","Nav_SafeMeasures","Nav_DealMeasures"
                        );
                if (job != null)
                {
                    // BaseFilter is scoped to the caller's OrgId. SelectField limits which person
                    // columns and navigations come back, including the user's department and
                    // signature image files.
                    BaseFilter baseFilter = new BaseFilter(filter.OrgId)
                    {
                        SelectField = new List<string>() { "ID", "DEAL_STATUS", "CRUCIAL_LICENSE_JOB_ID", "JOB_DOCUMENT","Nav_Train", "Nav_User.ID", "Nav_User.NAME", "Nav_User.Nav_Department", "Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File" }
                    };
                    // Persons are queried by CRUCIAL_LICENSE_JOB_ID rather than eager-loaded, so
                    // the list assigned next replaces whatever the navigation held.
                    var list = GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == job.ID, baseFilter).ToList();
                    job.Nav_CrucialLicensePerson = list;
                    // A job without a scheme skips this lookup. If the lookup finds nothing,
                    // Nav_JobScheme becomes null and the file copy below is skipped.
                    if (job.JOB_SCHEME_ID != null)
                    {
                        T_FO_PRE_OPER_SCH preOperSch = GetEntity<T_FO_PRE_OPER_SCH>(t => t.ID == job.JOB_SCHEME_ID, "Nav_PreOperSchFile.Nav_ImgFile.Nav_File");
                        job.Nav_JobScheme = preOperSch;
                    }

                    // The scheme's files are copied onto the job itself, so the caller finds them
                    // on job.Nav_PreOperSchFile without going through Nav_JobScheme.
                    if (job.Nav_JobScheme!= null && job.Nav_JobScheme.Nav_PreOperSchFile.Any())
                        job.Nav_PreOperSchFile = job.Nav_JobScheme.Nav_PreOperSchFile;
                    #region 处理审核驳回原因
                    // The rejection lookup runs last, after all related data is attached.
                    if (job.IS_PUBLISH == BizBillStatus.Reject)
                    {
                        job.CONTEXT = ApproveCallBackService.RejectContent(job.ID);
                    }
                    #endregion
                }
                return job;
            });
        }

        /// <summary>
        /// 替换上接口并修改参数
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("FullGet")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB> FullGet([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();//作业票任务ID

                if (string.IsNullOrEmpty(id)) this.ThrowError("060010"); //未找到作业票主键
                // Unlike FullGetOld, safety confirms, safety measures and handling measures are
                // not eager-loaded here. They are fetched below with a narrow column set and a
                // fixed order.
                T_FO_CRUCIAL_LICENSE_JOB job = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(id, "Nav_OperationStep", "Nav_ApplyUser", "Nav_MonitorUser"
                        );
                if (job != null)
                {
                    // The person projection also returns the certificate name on Nav_Train and the
                    // user's CODE.
                    BaseFilter baseFilter = new BaseFilter(filter.OrgId)
                    {
                        SelectField = new List<string>() { "ID", "DEAL_STATUS", "CRUCIAL_LICENSE_JOB_ID", "JOB_DOCUMENT", "Nav_Train", "Nav_Train.CERTIFICATE_NAME", "Nav_User.ID", "Nav_User.NAME", "Nav_User.CODE", "Nav_User.Nav_Department", "Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File" }
                    };
                    var list = GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == job.ID, baseFilter).ToList();
                    job.Nav_CrucialLicensePerson = list;

                    #region 获取作业安全确认内容
                    // SelectField is replaced before each detail query, so the person column list
                    // set above does not apply to these tables.
                    baseFilter.SelectField = new List<string>()
                    {
                        "ID",
                        "NUM",
                        "CODE",
                        "NAME",
                    };

                    var safeConfirms = GetEntities<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM>(t => t.CRUCIAL_LICENSE_JOB_ID == job.ID, baseFilter).ToList();
                    // Rows are sorted by NUM in ascending order after loading. For example, NUM
                    // values 3, 1, 2 come back as 1, 2, 3.
                    job.Nav_SafeConfirms = safeConfirms.OrderBy(t => t.NUM).ToList();
                    baseFilter.SelectField = new List<string>()
                    {
                        "ID",
                        "NUM",
                        "CODE",
                        "NAME",
                    };
                    // Safety measures use the same four-column projection and NUM ordering as the
                    // confirms.
                    var safeMeasures = GetEntities<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>(t => t.CRUCIAL_LICENSE_JOB_ID == job.ID, baseFilter).ToList();
                    job.Nav_SafeMeasures = safeMeasures.OrderBy(t => t.NUM).ToList();
                    baseFilter.SelectField = new List<string>()
                    {
                        "ID",
                        "NUM",
                        "CODE",
                        "NAME",
                    };
                    // Handling measures follow the same pattern, filtered by this job's ID.
                    var dealMeasures = GetEntities<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>(t => t.CRUCIAL_LICENSE_JOB_ID == job.ID, baseFilter).ToList();
                    job.Nav_DealMeasures = dealMeasures.OrderBy(t => t.NUM).ToList();
                    #endregion
                    // The scheme lookup and file copy repeat FullGetOld's logic, so both endpoints
                    // expose scheme files in the same place.
                    if (job.JOB_SCHEME_ID != null)
                    {
                        T_FO_PRE_OPER_SCH preOperSch = GetEntity<T_FO_PRE_OPER_SCH>(t => t.ID == job.JOB_SCHEME_ID, "Nav_PreOperSchFile.Nav_ImgFile.Nav_File");
                        job.Nav_JobScheme = preOperSch;
                    }

                    if (job.Nav_JobScheme != null && job.Nav_JobScheme.Nav_PreOperSchFile.Any())
                        job.Nav_PreOperSchFile = job.Nav_JobScheme.Nav_PreOperSchFile;
                    #region 处理审核驳回原因
                    // CONTEXT is overwritten only for rejected tickets. In every other case the
                    // value loaded with the job is kept.
                    if (job.IS_PUBLISH == BizBillStatus.Reject)
                    {
                        job.CONTEXT = ApproveCallBackService.RejectContent(job.ID);
                    }
                    #endregion
                }
                // Like the other endpoints, this returns the job, or null when no job matched the
                // ID.
                return job;
            });
        }
    }
}
