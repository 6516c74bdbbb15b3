/*
 * Builds a per-form report for a date range: for each form kind it counts how many records were
 * created, how many reached their final status on time or late, and how many did not.
 * GetFormRunAnalysis checks the dates and, if a department is chosen, collects that department and
 * those gathered under it. It then loads each kind of record and marks a record as overtime when a
 * notification task with NOTICE_STATUS 2 points at it. Finally it narrows the records to the
 * chosen departments, counts them, and hands the counts to NewFormRunAnalysis, which computes the
 * rates and builds one row per form kind.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SE;



namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 经营信息
    /// </summary> 
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 表单运行分析
        /// </summary>
        private List<T_BI_FORM_RUN_ANALYSIS> GetFormRunAnalysis(KeywordFilter filter)
        {
            // Both bounds are required. The checks run before any query, so a missing date ends
            // the request with a message and loads nothing.
            if (string.IsNullOrEmpty(filter.Parameter1))
            {
                throw new Exception("请先选择开始时间");
            }
            if (string.IsNullOrEmpty(filter.Parameter2))
            {
                throw new Exception("请先选择结束时间");
            }
            // This list stays empty when no department keyword is given. It is read only inside
            // the Keyword branches below, so an empty list never filters anything.
            var outPartmentIds = new List<Guid>();
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                var parentIds = new List<Guid>() { Guid.Parse(filter.Keyword) };
                // The current session's OrgId must have a value, or reading Value throws. The
                // chosen department is passed as the only parent, and outPartmentIds is filled
                // through ref.
                GetDepartmentIds(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value, parentIds, ref outPartmentIds);
                // The chosen department is added after the call, so its own records are counted
                // along with those collected under it.
                outPartmentIds.Add(Guid.Parse(filter.Keyword));
            }
            var result = new List<T_BI_FORM_RUN_ANALYSIS>();
            // Convert.ToDateTime throws a FormatException on text it cannot parse, so a malformed
            // date ends the request here.
            var startTime = Convert.ToDateTime(filter.Parameter1);
            var endTime = Convert.ToDateTime(filter.Parameter2);
            // Days counts whole elapsed days, and the +1 includes both ends. Bounds 179 days apart
            // give 180 and are rejected; bounds 178 days apart give 179 and pass. An end before
            // the start gives zero or a negative count, which this check lets through.
            var days = endTime.Subtract(startTime).Days + 1;
            if (days >= 180)
                throw new Exception("查询时间不能超过6个月!");

            // One filter object serves every query below, with IgnoreDataRule set. Only
            // SelectField is replaced between groups, so each query uses the field list assigned
            // most recently before it.
            var baseFilter = new BaseFilter(filter.OrgId);
            baseFilter.IgnoreDataRule = true;
            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "TYPE", "Nav_User" };
            // Four form kinds share one table, so they are loaded in one query and split by TYPE
            // in memory. The query keeps only records whose user has a department, so the later
            // department filter never casts a null DEPARTMENT_ID for these kinds.
            var standardCreates = GetEntities<T_SC_STANDARD_CREATE>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.Nav_User != null && t.Nav_User.DEPARTMENT_ID != null, baseFilter).ToList();
            var ruleCreates = standardCreates.Where(t => t.TYPE == SCType.System).ToList();
            var responsibilityCreates = standardCreates.Where(t => t.TYPE == SCType.Responsibility).ToList();
            var procedureCreates = standardCreates.Where(t => t.TYPE == SCType.OperatingProcedure).ToList();
            var emergencyCreates = standardCreates.Where(t => t.TYPE == SCType.EmergencyPlan).ToList();

            // DEPARTMENT_ID is selected because meetings are filtered by their own department, not
            // by a user's.
            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "MEETINGTYPE", "DEPARTMENT_ID" };
            var meetings = GetEntities<T_SC_MT_MEETING>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime, baseFilter).ToList();
            var ordinaryMeetings = meetings.Where(t => t.MEETINGTYPE == SCMEETINGTYPE.ORDINARY).ToList();
            var committeeMeetings = meetings.Where(t => t.MEETINGTYPE == SCMEETINGTYPE.SECCOMMI).ToList();

            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "MEETINGTYPE", "Nav_Meeting" };
            // Minutes are filtered by the department of their parent meeting, so the query
            // requires Nav_Meeting to be present. The split into ordinary and committee minutes
            // uses the minutes' own MEETINGTYPE.
            var minutes = GetEntities<T_SC_MT_MEETING_MINUTES>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.Nav_Meeting != null, baseFilter).ToList();
            var ordinaryMinutes = minutes.Where(t => t.MEETINGTYPE == SCMEETINGTYPE.ORDINARY).ToList();
            var committeeMinutes = minutes.Where(t => t.MEETINGTYPE == SCMEETINGTYPE.SECCOMMI).ToList();

            // This field list serves all six training queries that follow, and each of them is
            // later filtered by LAUNCH_DEPARTMENT_ID.
            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "LAUNCH_DEPARTMENT_ID" };
            var safeSurveys = GetEntities<T_SE_SAFE_SURVEY>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();
            var trainSurveys = GetEntities<T_SE_TRAIN_SURVEY>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();
            // Unlike the queries around it, this one does not require LAUNCH_DEPARTMENT_ID. That
            // is why the department filter for these plans checks for null before it casts.
            var depTrainPlans = GetEntities<T_SE_DEP_TRAIN_PLAN>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime, baseFilter).ToList();
            var yearTrainPlans = GetEntities<T_SE_YEAR_TRAIN_PLAN>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();
            var trainNotifies = GetEntities<T_SE_TRAIN_NOTIFY>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();
            var eduCards = GetEntities<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();

            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "Nav_Notify" };
            // Training records reach a department only through their notify, so the query requires
            // both the navigation and its LAUNCH_DEPARTMENT_ID.
            var trainRecords = GetEntities<T_SE_TRAIN_RECORD>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.Nav_Notify != null && t.Nav_Notify.LAUNCH_DEPARTMENT_ID != null, baseFilter).ToList();

            baseFilter.SelectField = new List<string>() { "ID", "STATUS", "Nav_User" };
            var effectSurveys = GetEntities<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>(t => t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime && t.Nav_User != null && t.Nav_User.DEPARTMENT_ID != null, baseFilter).ToList();

            baseFilter.SelectField = new List<string>() { "SOURCE_DATA_ID" };
            // Only SOURCE_DATA_ID is selected because the tasks serve purely as a lookup. A record
            // counts as overtime when any task in the same range with NOTICE_STATUS 2 carries its
            // ID.
            var notifyTasks = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.NOTICE_STATUS == 2 && t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime, baseFilter).ToList();

            // The Any check runs before department filtering. A form kind whose records all belong
            // to other departments still yields a row with total 0, and NewFormRunAnalysis then
            // reports 0% for both rates. A kind with no records at all yields no row.
            if (ruleCreates.Any())
            {
                foreach (var item in ruleCreates)
                {
                    // Each record does a linear search over all tasks, so every block below costs
                    // records times tasks.
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    // IS_OVERTIME is set on every loaded record before department filtering. The
                    // finish and overFinish counts read it, so this loop must run first.
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The query already excluded records whose user has no department, so this
                    // cast gets a value.
                    ruleCreates = ruleCreates.Where(t => outPartmentIds.Contains((Guid)t.Nav_User.DEPARTMENT_ID)).ToList();
                }
                // Only records in Normal status count as finished; a record in any other status
                // falls into neither count and ends up unfinished. For example, 5 records with 3
                // Normal and no task, 1 Normal with a task, and 1 in another status give finish 3
                // and overFinish 1.
                var finish = ruleCreates.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SCSystemEditStatus.Normal);
                var overFinish = ruleCreates.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SCSystemEditStatus.Normal);
                // The module and form names become the row labels, and num sets the row's order
                // number: 1 to 4 for the creation kinds, 10 to 13 for meetings and minutes, and 14
                // to 21 for the training forms.
                result.Add(NewFormRunAnalysis(filter, "标准化创建", "制度创建", 1, ruleCreates.Count, finish, overFinish));
            }
            if (responsibilityCreates.Any())
            {
                foreach (var item in responsibilityCreates)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    responsibilityCreates = responsibilityCreates.Where(t => outPartmentIds.Contains((Guid)t.Nav_User.DEPARTMENT_ID)).ToList();
                }
                var finish = responsibilityCreates.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SCSystemEditStatus.Normal);
                var overFinish = responsibilityCreates.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SCSystemEditStatus.Normal);
                result.Add(NewFormRunAnalysis(filter, "标准化创建", "责任制创建", 2, responsibilityCreates.Count, finish, overFinish));
            }
            if (procedureCreates.Any())
            {
                foreach (var item in procedureCreates)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    procedureCreates = procedureCreates.Where(t => outPartmentIds.Contains((Guid)t.Nav_User.DEPARTMENT_ID)).ToList();
                }
                var finish = procedureCreates.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SCSystemEditStatus.Normal);
                var overFinish = procedureCreates.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SCSystemEditStatus.Normal);
                result.Add(NewFormRunAnalysis(filter, "标准化创建", "岗位安全操作规程和指导书", 3, procedureCreates.Count, finish, overFinish));
            }
            if (emergencyCreates.Any())
            {
                foreach (var item in emergencyCreates)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    emergencyCreates = emergencyCreates.Where(t => outPartmentIds.Contains((Guid)t.Nav_User.DEPARTMENT_ID)).ToList();
                }
                var finish = emergencyCreates.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SCSystemEditStatus.Normal);
                var overFinish = emergencyCreates.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SCSystemEditStatus.Normal);
                result.Add(NewFormRunAnalysis(filter, "标准化创建", "应急预案修订记录", 4, emergencyCreates.Count, finish, overFinish));
            }
            // The meeting blocks repeat the same mark, filter and count steps. They take the
            // department from the meeting itself and treat only Archived as finished.
            if (ordinaryMeetings.Any())
            {
                foreach (var item in ordinaryMeetings)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    ordinaryMeetings = ordinaryMeetings.Where(t => outPartmentIds.Contains((Guid)t.DEPARTMENT_ID)).ToList();
                }
                var finish = ordinaryMeetings.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = ordinaryMeetings.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "会议管理", "普通会议通知", 10, ordinaryMeetings.Count, finish, overFinish));
            }
            if (committeeMeetings.Any())
            {
                foreach (var item in committeeMeetings)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    committeeMeetings = committeeMeetings.Where(t => outPartmentIds.Contains((Guid)t.DEPARTMENT_ID)).ToList();
                }
                var finish = committeeMeetings.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = committeeMeetings.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "会议管理", "安委会通知", 11, committeeMeetings.Count, finish, overFinish));
            }
            if (ordinaryMinutes.Any())
            {
                foreach (var item in ordinaryMinutes)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // Minutes take their department from the parent meeting, which the query
                    // required to exist.
                    ordinaryMinutes = ordinaryMinutes.Where(t => outPartmentIds.Contains((Guid)t.Nav_Meeting.DEPARTMENT_ID)).ToList();
                }
                var finish = ordinaryMinutes.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = ordinaryMinutes.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "会议管理", "普通会议纪要", 12, ordinaryMinutes.Count, finish, overFinish));
            }
            if (committeeMinutes.Any())
            {
                foreach (var item in committeeMinutes)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    committeeMinutes = committeeMinutes.Where(t => outPartmentIds.Contains((Guid)t.Nav_Meeting.DEPARTMENT_ID)).ToList();
                }
                var finish = committeeMinutes.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = committeeMinutes.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "会议管理", "安委会纪要", 13, committeeMinutes.Count, finish, overFinish));
            }
            // Each training form has its own status enum, and only its final status counts as
            // finished: 结束 here, and Finish, END or Archived in the blocks below.
            if (safeSurveys.Any())
            {
                foreach (var item in safeSurveys)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    safeSurveys = safeSurveys.Where(t => outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = safeSurveys.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SESafeSurveyStatus.结束);
                var overFinish = safeSurveys.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SESafeSurveyStatus.结束);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "安全意识调查", 14, safeSurveys.Count, finish, overFinish));
            }
            if (trainSurveys.Any())
            {
                foreach (var item in trainSurveys)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    trainSurveys = trainSurveys.Where(t => outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = trainSurveys.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SETrainSurveyStatus.Finish);
                var overFinish = trainSurveys.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SETrainSurveyStatus.Finish);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "培训需求调查", 15, trainSurveys.Count, finish, overFinish));
            }
            if (depTrainPlans.Any())
            {
                foreach (var item in depTrainPlans)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The null check is needed here because the department-plan query did not
                    // exclude a missing LAUNCH_DEPARTMENT_ID.
                    depTrainPlans = depTrainPlans.Where(t => t.LAUNCH_DEPARTMENT_ID != null && outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = depTrainPlans.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = depTrainPlans.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "部门培训计划", 16, depTrainPlans.Count, finish, overFinish));
            }
            if (yearTrainPlans.Any())
            {
                foreach (var item in yearTrainPlans)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    yearTrainPlans = yearTrainPlans.Where(t => outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = yearTrainPlans.Count(t => t.IS_OVERTIME == 0 && t.STATUS == PFStandardStatus.Archived);
                var overFinish = yearTrainPlans.Count(t => t.IS_OVERTIME == 1 && t.STATUS == PFStandardStatus.Archived);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "年度培训计划", 17, yearTrainPlans.Count, finish, overFinish));
            }
            if (trainNotifies.Any())
            {
                foreach (var item in trainNotifies)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    trainNotifies = trainNotifies.Where(t => outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = trainNotifies.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SETrainNotifyStatus.Finish);
                var overFinish = trainNotifies.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SETrainNotifyStatus.Finish);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "培训通知", 18, trainNotifies.Count, finish, overFinish));
            }
            if (trainRecords.Any())
            {
                foreach (var item in trainRecords)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The department comes from the linked notify, whose presence and department
                    // the query required.
                    trainRecords = trainRecords.Where(t => outPartmentIds.Contains((Guid)t.Nav_Notify.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = trainRecords.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SETrainRecordStatus.END);
                var overFinish = trainRecords.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SETrainRecordStatus.END);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "培训记录", 19, trainRecords.Count, finish, overFinish));
            }
            if (eduCards.Any())
            {
                foreach (var item in eduCards)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    eduCards = eduCards.Where(t => outPartmentIds.Contains((Guid)t.LAUNCH_DEPARTMENT_ID)).ToList();
                }
                var finish = eduCards.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SEThreeLevelSafeTrainStatus.Finish);
                var overFinish = eduCards.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SEThreeLevelSafeTrainStatus.Finish);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "三级安全教育卡", 20, eduCards.Count, finish, overFinish));
            }
            if (effectSurveys.Any())
            {
                foreach (var item in effectSurveys)
                {
                    var task = notifyTasks.FirstOrDefault(t => t.SOURCE_DATA_ID == item.ID);
                    if (task == null) item.IS_OVERTIME = 0; else item.IS_OVERTIME = 1;
                }
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // Effect surveys are filtered by their user's department, in the same way as
                    // the standard-creation kinds.
                    effectSurveys = effectSurveys.Where(t => outPartmentIds.Contains((Guid)t.Nav_User.DEPARTMENT_ID)).ToList();
                }
                var finish = effectSurveys.Count(t => t.IS_OVERTIME == 0 && t.STATUS == SETrainningEffectSurveyStatus.Finish);
                var overFinish = effectSurveys.Count(t => t.IS_OVERTIME == 1 && t.STATUS == SETrainningEffectSurveyStatus.Finish);
                result.Add(NewFormRunAnalysis(filter, "安全教育培训", "培训效果评估表", 21, effectSurveys.Count, finish, overFinish));
            }
            // Rows appear in the order of the blocks above, which is also ascending num. A form
            // kind with no records in the range has no row.
            return result;
        }

        /// <summary>
        /// Turns one form kind's counts into a report row. With total 10, finish 6 and overFinish
        /// 2, FINISH_RATE is "80%", NORMAL_FINISH_RATE is "60%" and UNFINISH_QTY is 2.
        /// </summary>
        private static T_BI_FORM_RUN_ANALYSIS NewFormRunAnalysis(BaseFilter filter, string moudleName, string formName, int num, int total, int finish, int overFinish)
        {
            // Both rates check for total == 0, because 0.0/0.0 in double arithmetic gives NaN
            // instead of throwing. A row with no records therefore shows "0%". The finish rate
            // counts on-time and late completions together, while the normal rate counts on-time
            // completions only.
            var finishRate = total == 0 ? 0d : (double)(finish + overFinish) / (double)total * 100d;
            var normalFinishRate = total == 0 ? 0d : (double)finish / (double)total * 100d;
            var analysis = new T_BI_FORM_RUN_ANALYSIS();
            analysis.MOUDLE_NAME = moudleName;
            analysis.FORM_NAME = formName;
            analysis.NUM = num;
            // The row takes its organization from the request filter, not from the session OrgId
            // used for the department lookup.
            analysis.ORG_ID = filter.OrgId;
            analysis.TOTAL_QTY = total;
            analysis.FINISH_QTY = finish;
            analysis.OVER_FINISH_QTY = overFinish;
            // The unfinished count includes records in any non-final status, so the three
            // quantities always add up to total.
            analysis.UNFINISH_QTY = total - finish - overFinish;
            // The "0" format rounds to a whole number. For example, 2 of 3 finished gives 66.67,
            // which is shown as "67%".
            analysis.FINISH_RATE = finishRate.ToString("0") + "%";
            analysis.NORMAL_FINISH_RATE = normalFinishRate.ToString("0") + "%";
            return analysis;
        }
    }
}
