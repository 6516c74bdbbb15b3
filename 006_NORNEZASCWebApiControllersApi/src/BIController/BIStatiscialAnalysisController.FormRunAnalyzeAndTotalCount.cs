/*
 * Serves business-intelligence statistics endpoints: two list unfinished notification tasks as
 * UnFinishInfo rows, and one returns record totals with completion rates. Both list endpoints read
 * a date range from Parameter1 and Parameter2 and reject ranges longer than 32 days. They then
 * load tasks in three open statuses, optionally narrow them to the numeric status in Parameter3,
 * and look up each task's user to fill in the name and department. The day variant also needs a
 * department name in Keyword. It keeps only tasks created within the range whose user belongs to
 * the departments gathered by GetDepartmentIds or to that department itself. Each endpoint runs
 * its body through SafeExecute with the same log coding.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.HM;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取分析表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRunAnalyzeDay")]
        public JsonActionResult<List<UnFinishInfo>> GetFormRunAnalyzeDay([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<UnFinishInfo> formAnalysis = new List<UnFinishInfo>();
                // Start date, end date and organisation name are all required, and they are
                // checked in that order, so only the first missing one is reported.
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }
                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    throw new Exception("未传入组织");
                }
                // The organisation is matched by display name, not ID, and only among enabled
                // departments. A disabled department with that name counts as not found.
                var departmentInfo = GetEntity<T_FM_DEPARTMENT>(t => t.NAME == filter.Keyword && t.ENABLE_STATUS == (int)FMEnableStatus.Enable);
                if (departmentInfo == null) throw new Exception($"组织{filter.Keyword}不存在，请确认！");
                var startTime = Convert.ToDateTime(filter.Parameter1);
                var endTime = Convert.ToDateTime(filter.Parameter2);
                // The range check compares whole dates. With a start on day D, an end on day D+32
                // passes, because D+32 is not earlier than itself. An end on day D+33 throws.
                var dateTime = startTime.AddDays(32).Date;//开始时间前移32天（查询时间最大范围）
                if (dateTime < endTime.Date)
                {
                    throw new Exception($"查询时间不能超过32天!");
                }
                //查询上下级组织
                List<Guid> outPartmentIds = new List<Guid>();
                List<Guid> commonPartmentIds = new List<Guid>() { departmentInfo.ID };
                // GetDepartmentIds fills outPartmentIds through the ref parameter, starting from
                // the current session's organisation and the chosen department. OrgId.Value throws
                // if the session has no organisation.
                GetDepartmentIds(AppContext.CurrentSession.OrgId.Value, commonPartmentIds, ref outPartmentIds);
                // The chosen department is appended after the call, so its own users are always in
                // scope whatever the call collected.
                outPartmentIds.Add(departmentInfo.ID);

                // Nav_Department is loaded with each user so the department name can be read while
                // the rows are built. Disabled users are left out, so their tasks are never
                // counted.
                var userInfos = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable && outPartmentIds.Contains(t.DEPARTMENT_ID.Value), new BaseFilter(filter.OrgId), "Nav_Department");
                var userIds = userInfos.Select(m => m.ID).ToList();
                //查询所有操作人为要求的部门的任务
                var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
                // queryEnd comes from the line above. If the end value has no time of day
                // (midnight), it is moved to the last tick of that day, so a date-only end
                // includes the whole end day. Any other end time is used exactly. Only tasks in
                // the statuses 未办理, Transferred or Requested are loaded.
                var formInfo = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == false && t.CREATE_TIME >= startTime && t.CREATE_TIME <= queryEnd && userIds.Contains(t.USER_ID) && (t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Transferred || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Requested)
                                                    , new BaseFilter(filter.OrgId)).ToList();
                if (!string.IsNullOrEmpty(filter.Parameter3))
                {
                    // This status narrowing runs in memory after the query. int.Parse throws on
                    // non-numeric text. A number outside the three loaded statuses leaves the list
                    // empty.
                    formInfo = formInfo.Where(t => t.NOTICE_STATUS == int.Parse(filter.Parameter3)).ToList();
                }
                if (formInfo.Any())
                {
                    formInfo.ForEach(t =>
                    {
                        var item = new UnFinishInfo();
                        item.NAME = t.NOTICE_TITLE;
                        // The name shown is that of the task's assigned user (USER_ID). The lookup
                        // is a linear scan of the user list for each task.
                        item.CREATE_NAME = userInfos.FirstOrDefault(m => m.ID == t.USER_ID)?.NAME;
                        item.DEPARTMENT_NAME = userInfos.FirstOrDefault(m => m.ID == t.USER_ID)?.Nav_Department?.NAME;
                        item.TASK_STARTDT = t.TASK_STARTDT;
                        item.TASK_ENDDT = t.TASK_ENDDT;
                        item.TASK_DT = t.TASK_DT;
                        // This gives the enum member's name, or null if the stored number matches
                        // no member of FMNoticeStatusEnum.
                        item.STATUS_NAME = Enum.GetName(typeof(FMNoticeStatusEnum), t.NOTICE_STATUS);
                        formAnalysis.Add(item);
                    });
                }
                return formAnalysis;
            }, ContractLogModuleCoding.GetContractDetails);
        }


        /// <summary>
        /// 获取分析表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRunAnalyze")]
        public JsonActionResult<List<UnFinishInfo>> GetFormRunAnalyze([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<UnFinishInfo> formAnalysis = new List<UnFinishInfo>();
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }
                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }
                // The dates are parsed and range-checked here just as in GetFormRunAnalyzeDay.
                // Convert.ToDateTime throws on text it cannot parse as a date.
                var startTime = Convert.ToDateTime(filter.Parameter1);
                var endTime = Convert.ToDateTime(filter.Parameter2);
                var dateTime = startTime.AddDays(32).Date;//开始时间前移32天（查询时间最大范围）
                if (dateTime < endTime.Date)
                {
                    throw new Exception($"查询时间不能超过32天!");
                }

                // This query has no time, department or user condition. It returns every undeleted
                // task in the three open statuses allowed by the organisation filter.
                var formInfo = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.IS_DELETED == false && (t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理 || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Transferred || t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Requested)
                                                        , new BaseFilter(filter.OrgId)).ToList();
                if (!string.IsNullOrEmpty(filter.Parameter3))
                {
                    formInfo = formInfo.Where(t => t.NOTICE_STATUS == int.Parse(filter.Parameter3)).ToList();
                }
                if (formInfo.Any())
                {
                    // Users are fetched only for the task owners that were found. Duplicate IDs in
                    // this list do not change the Contains match.
                    var userIds = formInfo.Select(t => t.USER_ID).ToList();
                    var users = GetEntities<T_FM_USER>(w => userIds.Contains(w.ID), new BaseFilter(filter.OrgId), "Nav_Department");
                    formInfo.ForEach(t =>
                    {
                        var item = new UnFinishInfo();
                        item.NAME = t.NOTICE_TITLE;
                        // A task whose user is not in the result keeps a null name and department
                        // rather than failing.
                        item.CREATE_NAME = users.FirstOrDefault(m => m.ID == t.USER_ID)?.NAME;
                        item.DEPARTMENT_NAME = users.FirstOrDefault(m => m.ID == t.USER_ID)?.Nav_Department?.NAME;
                        item.TASK_STARTDT = t.TASK_STARTDT;
                        item.TASK_ENDDT = t.TASK_ENDDT;
                        item.TASK_DT = t.TASK_DT;
                        item.STATUS_NAME = Enum.GetName(typeof(FMNoticeStatusEnum), t.NOTICE_STATUS);
                        formAnalysis.Add(item);
                    });
                }
                return formAnalysis;
            }, ContractLogModuleCoding.GetContractDetails);
        }

        /// <summary>
        /// 获取运维总数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTotalCount")]
        public JsonActionResult<object> GetTotalCount([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                // Setting IgnoreDataRule before the counts makes every GetCount below use the same
                // filter with data rules switched off.
                pageFilter.IgnoreDataRule = true;
                dynamic dynamicObj = new System.Dynamic.ExpandoObject();
                //岗位异动
                int ordinaryCount = GetCount<T_FO_JOB_EVENT_RECORD>(s => s.IS_DELETED == false, pageFilter);
                //关键岗位持证异动
                int crucialCount = GetCount<T_FO_CRUCIAL_LICENSE_JOB>(s => s.IS_DELETED == false, pageFilter);
                //安全活动
                int activityCount = GetCount<T_FO_TEAM_ACTIVITY>(s => s.IS_DELETED == false, pageFilter);
                //执勤交接班
                int postCount = GetCount<T_FO_CURRENT_CLASS_RECORD>(s => s.IS_DELETED == false, pageFilter);
                //倒班原因
                int postChangeCount = GetCount<T_FO_CHANGE_SHIFT_RECORD>(s => s.IS_DELETED == false, pageFilter);
                //操作票
                int taskCount = GetCount<T_HM_OPERATION_LINK>(s => s.IS_DELETED == false, pageFilter);
                //班前会
                var preFinishCount = GetCount<T_FO_PRE_SHIFT_MEETING_RECORD>(s => s.IS_DELETED == false, pageFilter);
                //班前会--------已通过
                var preCount = GetCount<T_FO_PRE_SHIFT_MEETING_RECORD>(s => s.IS_DELETED == false && s.PRE_MEETING_STATUS == FOPreMeetingStatusEnum.Finish, pageFilter);
                //倒班原因-------已完成
                var changeFinishCount = GetCount<T_FO_CHANGE_SHIFT_RECORD>(s => s.IS_DELETED == false && s.SHIFT_STATUS == 3, pageFilter);
                //执勤交接班-----已归档
                var finishCount = GetCount<T_FO_CURRENT_CLASS_RECORD>(s => s.IS_DELETED == false && s.SHIFT_STATUS == 4, pageFilter);
                // Each total is stored as a property of the expando object, and the property name
                // becomes the key the caller reads.
                dynamicObj.ordinaryCount = ordinaryCount;//岗位异动
                dynamicObj.crucialCount = crucialCount;//关键岗位持证异动
                dynamicObj.activityCount = activityCount;//安全活动
                dynamicObj.postCount = postCount;//执勤交接班
                dynamicObj.postChangeCount = postChangeCount;//倒班原因
                dynamicObj.taskCount = taskCount;//操作票
                // Each rate is the share of finished records among all records of the same entity,
                // as a whole-number percentage string. For example, 7 finished of 9 meetings gives
                // 77.78, formatted "78". A zero total gives "0" instead of dividing by zero.
                dynamicObj.shiftMeetingFinishRate = preFinishCount == 0 ? "0" : (((double)preCount / (double)preFinishCount) * 100).ToString("0");//班前会按时完成率
                // The numerator counts current-class records with SHIFT_STATUS 4, over all
                // undeleted current-class records (postCount).
                dynamicObj.postFinishRate = postCount == 0 ? "0" : (((double)finishCount / (double)postCount) * 100).ToString("0");//值班交接班按时完成率
                // The numerator counts change-shift records with SHIFT_STATUS 3, over all
                // undeleted change-shift records (postChangeCount).
                dynamicObj.postChangeFinishRate = postChangeCount == 0 ? "0" : (((double)changeFinishCount / (double)postChangeCount) * 100).ToString("0");//倒班备忘原因按时完成率
                // The result is returned as a dynamic object, so the set of keys is fixed only by
                // the assignments above.
                return dynamicObj;
            }, ContractLogModuleCoding.GetContractDetails);
        }
    }
}
