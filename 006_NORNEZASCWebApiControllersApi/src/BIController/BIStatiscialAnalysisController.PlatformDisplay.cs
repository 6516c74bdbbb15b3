/*
 * Exposes read-only HTTP GET statistics endpoints for a dashboard display, on a partial
 * controller. Each endpoint queries a BI or completion table through DbContext.Db and wraps the
 * answer in a ResultModel. Most of them filter on the class's BeginDate and EndDate, load the
 * matching rows with ToList, and then group and sum them in memory with LINQ to Objects. The sort
 * endpoints group twice: first per team and form name, then fold each team's two form rows into
 * one ranking row. The endpoints share no mutable state besides the injected context and date
 * range, so they can be called in any order.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Enums;
using static NORNEZA.SC.WebApi.Controllers.Api.COM.CommonController;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 按部门统计派工数完工率
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getGroupbyDepartmentCompletion")]
        public ResultModel<List<GroupbyDepartmentCompletion>> getGroupbyDepartmentCompletion()
        {
            // Built empty first; only Result is filled before it is returned.
            var resultModel = new ResultModel<List<GroupbyDepartmentCompletion>>();
            // MONTH is compared inclusively on both ends. The ToList before GroupBy moves the
            // grouping into memory, keyed by shop id, shop name, team id and team name. Inside
            // each group, the Where repeats the key test, so it keeps every member, and each Sum
            // covers the whole group. For example, two rows for the same shop and team with
            // FINISH_COUNT 3 and 5 give teamDoneCount 8.
            var data = DbContext.Db.Queryable<T_FM_WORK_TICKET_COMPLETION>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate).ToList().GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME, t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentCompletion
            {
                shopId = group.Key.SHOP_DEPARTMENT_ID,
                shopName = group.Key.SHOP_DEPARTMENT_NAME,
                teamId = group.Key.TEAM_ID,
                teamName = group.Key.TEAM_NAME,
                teamDoneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.FINISH_COUNT),
                teamOntimeCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT),
                teamUndoneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.WAITTING_COUNT),
                teamTotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT)
        }).ToList();
            // One element per distinct shop and team pair in the range; an empty range yields an
            // empty list, not null.
            resultModel.Result = data;
            return resultModel;
        }

        /// <summary>
        /// 按车间统计巡视与危险作业活动记录完成情况
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getGroupbyDepartmentId")]
        public ResultModel<List<GroupbyDepartmentId>> getGroupbyDepartmentId()
        {
            var resultModel = new ResultModel<List<GroupbyDepartmentId>>();
            // Rows with a null SHOP_DEPARTMENT_ID are dropped in the database query before
            // loading. The result has one element per workshop and form name pair, so a workshop
            // with two form types appears twice.
            var jobActivityCompletiondata = DbContext.Db.Queryable<T_FM_JOB_ACTIVITY_COMPLETION>().Where(m => m.SHOP_DEPARTMENT_ID != null).Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate).ToList().GroupBy(t => new { t.SHOP_DEPARTMENT_ID,t.SHOP_DEPARTMENT_NAME, t.FORM_NAME }).Select(group => new GroupbyDepartmentId
            {
                formName = group.Key.FORM_NAME,
                departmentId = group.Key.SHOP_DEPARTMENT_ID,
                departmentName = group.Key.SHOP_DEPARTMENT_NAME,
                doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID&&i.FORM_NAME==group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
            }).ToList();
           
            // The caller receives done and total counts only; no completion rate is computed here.
            resultModel.Result = jobActivityCompletiondata;
            return resultModel;
        }
        /// <summary>
        /// 按班组统计巡视与危险作业活动记录完成情况
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getGroupbyTeamId")]
        public ResultModel<List<GroupbyDepartmentId>> getGroupbyTeamId()
        {
            var resultModel = new ResultModel<List<GroupbyDepartmentId>>();
            // Reuses GroupbyDepartmentId, putting the team id and team name into its department
            // fields. Unlike the workshop version, there is no null filter, so rows without a
            // TEAM_ID form their own group.
            var jobActivityCompletiondata = DbContext.Db.Queryable<T_FM_JOB_ACTIVITY_COMPLETION>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate).ToList().GroupBy(t => new { t.TEAM_ID,t.TEAM_NAME, t.FORM_NAME }).Select(group => new GroupbyDepartmentId
            {
                formName = group.Key.FORM_NAME,
                departmentId = group.Key.TEAM_ID,
                departmentName = group.Key.TEAM_NAME,
                doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
            }).ToList();
            // Same shape as the workshop endpoint, so a client can render both with one view.
            resultModel.Result = jobActivityCompletiondata;
            return resultModel;
        }
        /// <summary>
        /// 部门巡视与危险作业活动排序
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getDepartmentSort")]
        public ResultModel<List<T_FM_DEPARTMENT_COMPLETION_SORT>> getDepartmentSort()
        {

            // Builds the team ranking in three steps. First it loads the ids of departments typed
            // as teams. Next it sums activity counts per team and form. Finally it folds those
            // rows into one ranking row per team.
            var resultModel = new ResultModel<List<T_FM_DEPARTMENT_COMPLETION_SORT>>();

            // 获取班组信息
            var departmentTeam = DbContext.Db.Queryable<T_FM_DEPARTMENT>().Where(t => t.DEPARTMENT_TYPE == (int)FMDepartmentType.班组).ToList().Select(m => m.ID).ToList();
            // 获取作业活动记录信息
            var jobActivityCompletiondata = DbContext.Db.Queryable<T_FM_JOB_ACTIVITY_COMPLETION>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate)
                .Where(m=>departmentTeam.Contains((Guid)m.TEAM_ID)).ToList().GroupBy(t => new { t.TEAM_NAME, t.FORM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    formName = group.Key.FORM_NAME,
                    departmentId = group.FirstOrDefault().TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_NAME == group.Key.TEAM_NAME && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_NAME == group.Key.TEAM_NAME && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
                }).ToList();

            // 按部门统计计算
            var result = jobActivityCompletiondata.GroupBy(t => new { t.departmentId, t.departmentName }).Select(group => new T_FM_DEPARTMENT_COMPLETION_SORT
            {
                TEAM_ID = group.Key.departmentId,
                TEAM_NAME = group.Key.departmentName,
                TEAM_FINISH_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "一般作业活动记录").Sum(m => m.doneCount),
                TEAM_TOTAL_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "一般作业活动记录").Sum(m => m.TotalCount),
                POST_FINISH_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "关键/许可作业活动记录").Sum(m => m.doneCount),
                POST_TOTAL_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "关键/许可作业活动记录").Sum(m => m.TotalCount)
            }).OrderByDescending(t => (t.CALC + t.CALC_LICENSE) / 2).ToList();

            // The list is already ordered best first by the OrderByDescending above.
            resultModel.Result = result;

            // Teams with no activity rows in the range do not appear, because the ranking is built
            // only from activity data.
            return resultModel;
        }
        /// <summary>
        /// 班组 巡视与危险作业活动排序
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getTeamSort")]
        public ResultModel<List<T_FM_DEPARTMENT_COMPLETION_SORT>> getTeamSort()
        {
            // Unlike getDepartmentSort, no department-type filter is applied. Groups are keyed by
            // team name, not id, so departmentId comes from the first row in each group. In the
            // second grouping, teams that share a name are merged into one row. Only the two
            // literal form names feed the counts; rows with any other form name add nothing. The
            // ordering uses the mean of the entity's CALC and CALC_LICENSE values.
            var resultModel = new ResultModel<List<T_FM_DEPARTMENT_COMPLETION_SORT>>();
            // 获取巡视与危险作业活动记录
            var jobActivityCompletiondata = DbContext.Db.Queryable<T_FM_JOB_ACTIVITY_COMPLETION>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate)
                .ToList().GroupBy(t => new { t.FORM_NAME, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    formName = group.Key.FORM_NAME,
                    departmentId = group.FirstOrDefault().TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_NAME == group.Key.TEAM_NAME && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_NAME == group.Key.TEAM_NAME && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
                }).ToList();
            // 进行班组取子集后按班组统计
            var result = jobActivityCompletiondata.GroupBy(t => t.departmentName).Select(group => new T_FM_DEPARTMENT_COMPLETION_SORT
            {

                TEAM_NAME = group.Key,
                TEAM_FINISH_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "一般作业活动记录").Sum(m => m.doneCount),
                TEAM_TOTAL_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "一般作业活动记录").Sum(m => m.TotalCount),
                POST_FINISH_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "关键/许可作业活动记录").Sum(m => m.doneCount),
                POST_TOTAL_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "关键/许可作业活动记录").Sum(m => m.TotalCount)
            }).OrderByDescending(t => (t.CALC + t.CALC_LICENSE) / 2).ToList();
            // Each element carries the team name plus the general and key/permit counts; TEAM_ID
            // is not assigned in this projection.
            resultModel.Result = result;
            // An empty range returns an empty list.
            return resultModel;
        }
        /// <summary>
        /// 部门月度数据统计
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getDepartmentMonthRun")]
        public ResultModel<List<T_BI_DEPARTMENT_MONTH_RUN>> getDepartmentMonthRun()
        {
            // Returns per-team monthly rows, newest first, followed by one appended "总合计" total
            // row per month present in the range.
            var resultModel = new ResultModel<List<T_BI_DEPARTMENT_MONTH_RUN>>();
            // Of this projection, only MONTH is used afterwards. It is ordered ascending,
            // formatted as "yyyy-MM" and de-duplicated, so data ends up as a list of month keys.
            // Rows from the same month collapse into one key.
            var data = DbContext.Db.Queryable<T_BI_DEPARTMENT_MONTH_RUN>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate)
                .Select(m => new T_BI_DEPARTMENT_MONTH_RUN
                {
                    ID = m.ID,
                    TEAM_NAME = m.TEAM_NAME,
                    TB_DUTY_COUNT = m.TB_DUTY_COUNT,
                    TB_APPROACH_COUNT = m.TB_APPROACH_COUNT,
                    APPROACH_COUNT = m.APPROACH_COUNT,
                    NORMAL_COUNT = m.NORMAL_COUNT,
                    POST_COUNT = m.POST_COUNT,
                    LICENSE_COUNT = m.LICENSE_COUNT,
                    HIDDEN_COUNT = m.HIDDEN_COUNT,
                    HIDDEN_HANDLE_COUNT = m.HIDDEN_HANDLE_COUNT,
                    FINISH_RATE = Math.Round(Convert.ToDouble(m.FINISH_RATE), 2).ToString(),
                    NORMAL_FINISH_RATE = Math.Round(Convert.ToDouble(m.NORMAL_FINISH_RATE), 2).ToString(),
                    POST_LICENSE_FINISH_RATE = Math.Round(Convert.ToDouble(m.POST_LICENSE_FINISH_RATE), 2).ToString(),
                    PATROL_RATE = Math.Round(Convert.ToDouble(m.PATROL_RATE), 2).ToString(),
                    PROMPT_RATE = Math.Round(Convert.ToDouble(m.PROMPT_RATE), 2).ToString(),
                    HANDLERATE = Math.Round(Convert.ToDouble(m.HANDLERATE), 2).ToString(),
                    MONTH = m.MONTH
                }).ToList().OrderBy(m => m.MONTH).Select(x => x.MONTH.ToString("yyyy-MM")).Distinct().ToList();

            // Keeps the ascending month keys that drive the total rows appended below.
            var iii = data;
            // Reloads the same rows. Each rate is parsed with RegexUtil.TryDecimal, rounded to two
            // decimals and stored back as a string, so the sums below read these rounded values.
            resultModel.Result = DbContext.Db.Queryable<T_BI_DEPARTMENT_MONTH_RUN>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate)
                .Select(m => new T_BI_DEPARTMENT_MONTH_RUN
                {
                    ID = m.ID,
                    TEAM_NAME = m.TEAM_NAME,
                    TB_DUTY_COUNT = m.TB_DUTY_COUNT,
                    TB_APPROACH_COUNT = m.TB_APPROACH_COUNT,
                    APPROACH_COUNT = m.APPROACH_COUNT,
                    NORMAL_COUNT = m.NORMAL_COUNT,
                    POST_COUNT = m.POST_COUNT,
                    LICENSE_COUNT = m.LICENSE_COUNT,
                    HIDDEN_COUNT = m.HIDDEN_COUNT,
                    HIDDEN_HANDLE_COUNT = m.HIDDEN_HANDLE_COUNT,
                    FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.FINISH_RATE), 2).ToString(),
                    NORMAL_FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.NORMAL_FINISH_RATE), 2).ToString(),
                    POST_LICENSE_FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.POST_LICENSE_FINISH_RATE), 2).ToString(),
                    PATROL_RATE = Math.Round(RegexUtil.TryDecimal(m.PATROL_RATE), 2).ToString(),
                    PROMPT_RATE = Math.Round(RegexUtil.TryDecimal(m.PROMPT_RATE), 2).ToString(),
                    HANDLERATE = Math.Round(RegexUtil.TryDecimal(m.HANDLERATE), 2).ToString(),
                    MONTH = m.MONTH
                }).ToList();

            // Team rows go newest month first, while the totals appended next follow the ascending
            // order of iii. The totals therefore end up after all team rows.
            resultModel.Result = resultModel.Result.Select(m => m).OrderByDescending(m => m.MONTH).ToList();

            // For each month key, the counts and rates of every row whose MONTH formats to that
            // key are summed. Each key is distinct, so a total appended for one month never
            // matches a later key and is never summed again. Rates are added, not averaged: two
            // teams with FINISH_RATE "80.5" and "90" give "170.5".
            iii.ForEach(m =>
            {
                // Rebuilds the month from its key, turning "yyyy-MM" into "yyyy/MM/01", the first
                // day of that month, because the grouping lost the original DateTime.
                resultModel.Result.Add(new T_BI_DEPARTMENT_MONTH_RUN
                {
                    MONTH = Convert.ToDateTime(m.Replace("-", "/") + "/01"),
                    TEAM_NAME = "总合计",
                    TB_DUTY_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.TB_DUTY_COUNT),
                    TB_APPROACH_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.TB_APPROACH_COUNT),
                    APPROACH_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.APPROACH_COUNT) + 0,
                    NORMAL_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.NORMAL_COUNT),
                    POST_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.POST_COUNT),
                    LICENSE_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.LICENSE_COUNT),
                    HIDDEN_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.HIDDEN_COUNT),
                    HIDDEN_HANDLE_COUNT = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => n.HIDDEN_HANDLE_COUNT),
                    FINISH_RATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.FINISH_RATE)).ToString(),
                    NORMAL_FINISH_RATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.NORMAL_FINISH_RATE)).ToString(),
                    POST_LICENSE_FINISH_RATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.POST_LICENSE_FINISH_RATE)).ToString(),
                    PATROL_RATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.PATROL_RATE)).ToString(),
                    PROMPT_RATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.PROMPT_RATE)).ToString(),
                    HANDLERATE = resultModel.Result.Where(x => x.MONTH.ToString("yyyy-MM") == m).Sum(n => Convert.ToDecimal(n.HANDLERATE)).ToString(),

                });
            });

            // Result holds the team rows plus the appended totals; the two are told apart only by
            // TEAM_NAME.
            return resultModel;
        }

        /// <summary>
        /// 单位月度统计
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getMonthRun")]
        public ResultModel<List<T_BI_DEPARTMENT_MONTH_RUN>> getMonthRun()
        {
            // Unlike getDepartmentMonthRun, this reads only the total rows already stored in the
            // table instead of summing them here.
            var resultModel = new ResultModel<List<T_BI_DEPARTMENT_MONTH_RUN>>();

            // Keeps only rows whose TEAM_NAME is "总合计" within the inclusive month range. Rates are
            // parsed, rounded to two decimals and returned as strings, the same way as in the
            // department endpoint.
            resultModel.Result = DbContext.Db.Queryable<T_BI_DEPARTMENT_MONTH_RUN>().Where(t => t.MONTH >= BeginDate && t.MONTH <= EndDate && t.TEAM_NAME == "总合计")
               .Select(m => new T_BI_DEPARTMENT_MONTH_RUN
               {
                   ID = m.ID,
                   TEAM_NAME = m.TEAM_NAME,
                   TB_DUTY_COUNT = m.TB_DUTY_COUNT,
                   TB_APPROACH_COUNT = m.TB_APPROACH_COUNT,
                   APPROACH_COUNT = m.APPROACH_COUNT,
                   NORMAL_COUNT = m.NORMAL_COUNT,
                   POST_COUNT = m.POST_COUNT,
                   LICENSE_COUNT = m.LICENSE_COUNT,
                   HIDDEN_COUNT = m.HIDDEN_COUNT,
                   HIDDEN_HANDLE_COUNT = m.HIDDEN_HANDLE_COUNT,
                   FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.FINISH_RATE), 2).ToString(),
                   NORMAL_FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.NORMAL_FINISH_RATE), 2).ToString(),
                   POST_LICENSE_FINISH_RATE = Math.Round(RegexUtil.TryDecimal(m.POST_LICENSE_FINISH_RATE), 2).ToString(),
                   PATROL_RATE = Math.Round(RegexUtil.TryDecimal(m.PATROL_RATE), 2).ToString(),
                   PROMPT_RATE = Math.Round(RegexUtil.TryDecimal(m.PROMPT_RATE), 2).ToString(),
                   HANDLERATE = Math.Round(RegexUtil.TryDecimal(m.HANDLERATE), 2).ToString(),
                   MONTH = m.MONTH
               }).ToList();

            // Newest month first.
            resultModel.Result = resultModel.Result.OrderByDescending(m => m.MONTH).ToList();

            // If the table holds no stored total rows for the range, an empty list is returned.
            return resultModel;
        }

        /// <summary>
        /// 日志-登录统计
        /// </summary>
        /// <param name="modoulId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("getLoginInfo")]
        public ResultModel<List<LoginInfo>> GetLoginInfo(Guid modoulId)
        {
            // Counts login records per source within the date range.
            ResultModel<List<LoginInfo>> resultmodel = new ResultModel<List<LoginInfo>>();
            // Unlike the month-based endpoints, both bounds here are strict, and BeginDate and
            // EndDate go through Convert.ToDateTime. Records stamped exactly at either bound are
            // therefore excluded. The Where inside each group matches every member, so QTY equals
            // the group size; for example, three records with the same FROM give QTY 3.
            var info = DbContext.Db.Queryable<T_BI_LOGIN_RECORD>().Where(m => m.CREATE_TIME > Convert.ToDateTime(BeginDate) && m.CREATE_TIME < Convert.ToDateTime(EndDate)).ToList().GroupBy(t => t.FROM).Select(m => new LoginInfo
            {
                FROM = m.Key,
                QTY = m.Where(p => p.FROM == m.Key).Count()
            }).ToList();
            // One element per distinct FROM value, in the order the groups first appear.
            resultmodel.Result = info;
            // The modoulId argument does not take part in the query, so the result depends only on
            // the date range.
            return resultmodel;
        }
        /// <summary>
        /// 平台展示功能---工单处理情况统计
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getTaskCount")]
        public ResultModel<TaskCount> GetTaskCount()
        {
            // Combines the summaries task_bi returns for the NOTICE and CHECK task types into one
            // set of totals.
            ResultModel<TaskCount> result = new ResultModel<TaskCount>();
            var notificationinfo = task_bi(NOTICE_TYPE_EMUN.NOTICE);//需要任务
            var checkinfo = task_bi(NOTICE_TYPE_EMUN.CHECK);//考勤
            TaskCount count = new TaskCount();
            count.AllT = notificationinfo.All + checkinfo.All;
            count.SumbmitT = notificationinfo.Submit + checkinfo.Submit;
            count.ReceiveT = notificationinfo.Receive + checkinfo.Receive;
            count.TodoT = notificationinfo.Hold + checkinfo.Hold;
            count.OverTimeTodoT = notificationinfo.OverDueHold + checkinfo.OverDueHold;
            count.FinishT = notificationinfo.Finish + checkinfo.Finish;
            // A single object is returned, not a list, so the display gets one set of totals
            // across both types.
            result.Result = count;
            return result;
        }
        /// <summary>
        /// 平台展示功能--- 工单办理情况
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("getTaskTableInfo")]
        public ResultModel<List<TaskTableInfo>> getTaskTableInfo()
        {
            // Builds a per-user table over NOTICE-type tasks only. Unlike the other endpoints, no
            // date filter is applied.
            ResultModel<List<TaskTableInfo>> result = new ResultModel<List<TaskTableInfo>>();
            result.Result = DbContext.Db.Queryable<T_BI_NOTIFICATION_TASK_NEW>()
                   .Where(m => m.NOTICE_TYPE == (int)NOTICE_TYPE_EMUN.NOTICE).ToList()
                   .ToList().GroupBy(m => m.USER_ID).Select(x => new TaskTableInfo
                   {
                       UserName = x.FirstOrDefault().USER_NAME,
                       AllT = x.Count(),
                       SumbmitT = x.Where(m => m.NOTICE_STATUS == 0).Count(),
                       ReceiveT = x.Where(m => m.NOTICE_STATUS == 2).Count(),
                       TodoT = x.Where(m => m.NOTICE_STATUS != 1 && m.NOTICE_STATUS != 2).Count(),
                       OverTimeTodoT = x.Where(m => m.NOTICE_STATUS == 0).Count(),
                       FinishT = x.Where(m => m.NOTICE_STATUS == 1 || m.NOTICE_STATUS == 2).Count(),
                       DoneT = x.Where(m => m.NOTICE_STATUS == 1).Count()
                   }).ToList();
            // One row per user who has at least one NOTICE task.
            return result;
        }
    }
}
