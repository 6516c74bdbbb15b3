/*
 * Builds a list of unfinished records for a statistics view, scoped by creation-time range and by
 * the caller's department. The method first works out the caller's department code and whether the
 * caller counts as head office. It then asks the shared statistics service for a briefing result
 * and uses that result's formAnalysis list as the collection point. Twelve queries over eleven
 * repositories each load non-deleted records whose status is not the finished value. Each batch is
 * narrowed in memory by one local scope test, turned into UnFinishInfo rows and appended to that
 * list, which alone is returned.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.HM;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 方案未完成
        /// <summary>
        /// 工作/事故方案未完成
        /// </summary>
        /// <param name="param"></param>
        /// <param name="startCreateTimeRange">创建时间范围选择开始，series=7 9 14 15 20 为12小时，16 17 21 22为24小时</param>
        /// <param name="endCreateTimeRange">创建时间范围选择结束</param>
        /// <returns></returns>
        [HttpGet, Route("GetPlanUnFinishAnalysis")]
        public async Task<APIResult> GetPlanUnFinishAnalysis([FromQuery] ParamIncidentStatistics param,
            DateTime startCreateTimeRange, DateTime endCreateTimeRange)
        {
            // Any exception anywhere below, including one from a lookup or a query, turns into a
            // failed APIResult carrying only the exception message, and no partial list is
            // returned.
            try
            {
                // Login details come from the User-Agent request header, which
                // GetRequestHeaderValue turns into a LoginInfoDto.
                LoginInfoDto loginInfo = GetRequestHeaderValue<LoginInfoDto>(HeaderNames.UserAgent);
                // By default the scope is the root department with head-office rights, so every
                // creator's records are visible unless the switched-user branch below narrows it.
                var departCode = SystemConst.RootDeptCode;
                bool isHeadOffice = true;
                //切换用户的部门权限判断的，不需要需要显示子级数据
                if (loginInfo.UserType == "切换用户")
                {
                    // Only switched-user logins are narrowed. Any other login type keeps the root
                    // scope.
                    var loginUser = UserManager.GetById(loginInfo.ID);
                    // A user that is not found, a system administrator or a group-company user
                    // keeps the root scope.
                    if (loginUser != null && loginUser.TYPE != "系统管理员" && loginUser.TYPE != "集团公司用户")
                    {
                        // The user's own department code becomes the prefix used by the scope
                        // test. If that code does not begin with the first 16 characters of the
                        // root code, head-office rights are dropped and only creators inside this
                        // department subtree pass.
                        departCode = loginUser.Nav_Department.CODE;
                        //非总部用户
                        if (!departCode.StartsWith(SystemConst.RootDeptCode.Substring(0, 16)))
                            isHeadOffice = false;
                    }
                }

                // The briefing statistics are requested for the same creation range with
                // DateTime.MinValue for the second range, plus the computed scope. Unfinished rows
                // are appended after whatever formAnalysis already holds, and the rest of this
                // result is not sent back.
                var dic = await _statistics.GetBriefingStatisticsAsync(startCreateTimeRange, endCreateTimeRange,
                    DateTime.MinValue, DateTime.MinValue, departCode, isHeadOffice, false);
                //未完成统计查询
                var tHmFilePublishList = await FilePublishRepository.GetByAsync(x => !x.IS_DELETED && x.IS_PUBLISH != FOPreMeetingStatusEnum.Finish);
                // All non-deleted users are loaded once and serve both the department check and
                // the name lookups. InScope treats a bound equal to DateTime.MinValue as absent.
                // For example, with start at MinValue and a real end, only createTime <= end is
                // checked. A null createTime fails any real bound because lifted comparisons give
                // false. Without head-office rights, a record passes only if a user with that ID
                // exists whose department code starts with departCode.
                var userInfo = await UserManager.GetByAsync(x => !x.IS_DELETED);
                //与上面的任务同一创建时间段、同一部门范围
                bool InScope(DateTime? createTime, Guid? userId) => (startCreateTimeRange == DateTime.MinValue || createTime >= startCreateTimeRange)
                    && (endCreateTimeRange == DateTime.MinValue || createTime <= endCreateTimeRange)
                    && (isHeadOffice || userInfo.Any(m => m.ID == userId && m.Nav_Department?.CODE?.StartsWith(departCode) == true));
                //事故预想
                tHmFilePublishList?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    // Creator and department names stay null when the creator is not in the loaded
                    // user list. Enum.GetName gives null for a status value the enum does not
                    // define.
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(FOPreMeetingStatusEnum), t.IS_PUBLISH);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //交接班记录
                var changeClass = await CheckRecordRepository.GetByAsync(x => !x.IS_DELETED && x.SHIFT_STATUS != (int)T_ChangeShiftRecordStatus.正常完成);
                changeClass?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(T_ChangeShiftRecordStatus), t.SHIFT_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //交接班方案
                var changeClassPlan = await ChangeShiftRecordRepository.GetByAsync(x => !x.IS_DELETED && x.SHIFT_STATUS != (int)T_ChangeShiftRecordStatus.正常完成);
                changeClassPlan?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(T_ChangeShiftRecordStatus), t.SHIFT_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //班组活动记录
                var teamActivity = await TAActivityRepository.GetByAsync(x => !x.IS_DELETED && x.TA_STATUS != (int)TeamActivityStatus.END);
                // For team activities, scope is tested against USER_ID, while the name lookups
                // below go through the Nav_User navigation.
                teamActivity?.Where(t => InScope(t.CREATE_TIME, t.USER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.TITLE;
                    // The user ID is read from Nav_User here, not from a creator field.
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.Nav_User.ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.Nav_User.ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(TeamActivityStatus), t.TA_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //班前会记录
                var preShiftMeet = await PreShiftMeetingRecordRepository.GetByAsync(x => !x.IS_DELETED && x.PRE_MEETING_STATUS != FOPreMeetingStatusEnum.Finish);
                // Pre-shift meetings count as unfinished while PRE_MEETING_STATUS is not Finish.
                preShiftMeet?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(FOPreMeetingStatusEnum), t.PRE_MEETING_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });
                //巡风察记录
                var JobEvent = await JobEventRecordRepository.GetByAsync(x => !x.IS_DELETED && x.FORM_STATUS != (int)TeamActivityStatus.END);
                // These records are judged against TeamActivityStatus.END. Their display name
                // comes from the linked operation step and is null when no step is loaded.
                JobEvent?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.Nav_OperationStep?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(TeamActivityStatus), t.FORM_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //作业前方案
                var workBefore = await PreOperSchRepository.GetByAsync(x => !x.IS_DELETED && x.FORM_STATUS != (int)TeamActivityStatus.END);
                // Pre-operation schemes use FILE_NAME as the display name and the same END test as
                // team activities.
                workBefore?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.FILE_NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(TeamActivityStatus), t.FORM_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //学习记录
                var publish = await NoticeReleaseRepository.GetByAsync(x => !x.IS_DELETED && x.RELEASE_STATUS != FOPreMeetingStatusEnum.Finish);
                // Notice releases count as unfinished while RELEASE_STATUS is not Finish, and
                // their name is NOTICE_NAME.
                publish?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NOTICE_NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(FOPreMeetingStatusEnum), t.RELEASE_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //关键作业单
                var crucialJob = await CrucialLicenseJobRepository.GetByAsync(x => !x.IS_DELETED && x.IS_PUBLISH != (int)FOPreMeetingStatusEnum.Finish);
                // For crucial jobs, IS_PUBLISH is compared with Finish cast to int, and the step
                // name serves as the display name.
                crucialJob?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.Nav_OperationStep?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(FOPreMeetingStatusEnum), t.IS_PUBLISH);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //技术交底单
                var techDis = await TechDisclosureFormRepository.GetByAsync(x => !x.IS_DELETED && x.FORM_STATUS != (int)TeamActivityStatus.END);
                // Technical disclosure forms follow the same END test and step-name rule as the
                // job event records.
                techDis?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.Nav_OperationStep?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(TeamActivityStatus), t.FORM_STATUS);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //风险分析卡
                var jobActivity = await JobActivityRecordRepository.GetByAsync(x => !x.IS_DELETED && x.FORM_STATUS != (int)TeamActivityStatus.END);
                // Risk analysis cards follow the same END test and step-name rule.
                jobActivity?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.Nav_OperationStep?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(TeamActivityStatus), t.FORM_STATUS); ;
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //隐患排查方案
                var planCheck = await SafeCheckRepository.GetByAsync(x => !x.IS_DELETED && x.STATUSPLAN != (int)ApproveStatusEnum.Done);
                // The first safety-check pass looks at the plan status STATUSPLAN against
                // ApproveStatusEnum.Done.
                planCheck?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(ApproveStatusEnum), t.STATUSPLAN);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                //隐患排查表
                var planChecks = await SafeCheckRepository.GetByAsync(x => !x.IS_DELETED && x.STATUCHECK != (int)ApproveStatusEnum.Done);
                // The same safety-check table is read again for the check status STATUCHECK. A
                // record unfinished in both passes therefore appears twice, and each row takes its
                // status name from a different field.
                planChecks?.Where(t => InScope(t.CREATE_TIME, t.CREATER_ID)).ToList().ForEach(t =>
                {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName(typeof(ApproveStatusEnum), t.STATUCHECK);
                    dic.formAnalysis.Add(unFinishInfo);
                });

                // Rows keep the order in which the blocks above ran. Within a block they follow
                // the order the repository returned.
                return new APIResult() { IsSuccess = true, Message = "获取成功！", Data = dic.formAnalysis };
            }
            catch (Exception e)
            {
                // Only the message reaches the caller, and no stack or inner exception is
                // included.
                return new APIResult() { IsSuccess = false, Message = e.Message };
            }
        }
        #endregion
    }
}
