/*
 * Summarises notification tasks created within a chosen window of at most twelve months, broken
 * down per department and per module. It checks the two date parameters, loads the organisation's
 * non-deleted tasks by CREATE_DATE, and drops tasks that have no department or whose department is
 * of type 3. It then groups the remaining tasks twice, by department and by MOUDLE_NAME. Each
 * group becomes a summary row with counts by NOTICE_STATUS and two percentage strings, returned as
 * departData and mouldData on a dynamic object.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;


namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析服务
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 按知会人组织统计分析
        /// <summary>
        /// 获取按组织统计分析
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("GetDepartStatisticalInfo_New")]
        public ExpandoObject GetDepartStatisticalInfo_New([FromQuery] KeywordFilter filter)
        {
            // The result starts empty; when no task matches, it is returned with neither property
            // set.
            dynamic odata = new ExpandoObject();
            // Parameter1 is the start and Parameter2 the end of the window; both are required, and
            // a missing one fails before any query runs.
            if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }

            // This filter instance is reused: its SelectField is replaced further down, so each
            // query gets the field list that was set just before it.
            BaseFilter baseFilter = new BaseFilter(filter.OrgId);
            baseFilter.SelectField = new List<string>()
            {
                "ID", "CODE", "NAME"
            };
            var all_form = GetEntities<T_PF_FORM>(t => t.ENABLE_STATUS == 0, baseFilter);

            // Convert.ToDateTime throws on text it cannot parse, so a malformed date also ends the
            // request with an exception.
            DateTime startTime = Convert.ToDateTime(filter.Parameter1);
            DateTime endTime = Convert.ToDateTime(filter.Parameter2);

            // The window is inclusive of both ends: a start of 2 Jan allows an end date up
            // to 1 Jan of the next year (twelve months on, less a day), so a full twelve calendar months fit;
            // any later end date is rejected.
            DateTime oldEndTime = startTime.AddMonths(12).AddDays(-1).Date;

            if (oldEndTime < endTime.Date)
            {
                throw new Exception("查询时间不能超过12个月!");
            }
         
            // Both ends are compared against CREATE_DATE; an end value without a time part covers
            // the whole end day.
            var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
            // A separate filter with no field restriction is used here, so task rows keep every
            // column that the grouping reads.
            var data = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(s => s.IS_DELETED == false && s.CREATE_DATE >= startTime && s.CREATE_DATE <= queryEnd, new BaseFilter(filter.OrgId)).ToList();

            List<Guid> userIds = data.Select(t => t.USER_ID).Distinct().ToList();

            var use_info = GetEntities<T_FM_USER>(s => userIds.Contains(s.ID) && s.ENABLE_STATUS == 0, baseFilter);

            if (data.Any())
            {
                List<T_BI_SYSTEM_RUN_SUMMARY> departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();
                List<T_BI_MOULD_RUN_SUMMARY> mouldSummary = new List<T_BI_MOULD_RUN_SUMMARY>();

                baseFilter.SelectField = new List<string>()
                {
                    "ID", "PARENT_ID", "NAME", "Nav_Parent", "DEPARTMENT_TYPE"
                };

                // Only enabled, non-deleted departments are loaded; a task whose department is
                // missing from this list still gets a summary row, but its DEPARTMENT_NAME is
                // null.
                var departmentInfos = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false && t.ENABLE_STATUS == 0, baseFilter).ToList();

                // Departments of type 3 are collected so that tasks attached directly to them are
                // left out of both breakdowns.
                var companyIds = departmentInfos.Where(t => t.DEPARTMENT_TYPE == 3).Select(m => m.ID).ToList();

                // Tasks without DEPT_DEPARTMENT_ID are dropped too, so the module breakdown below
                // also sees only tasks that have a department.
                var finalNoticeTask = data.Where(t => t.DEPT_DEPARTMENT_ID.HasValue && !companyIds.Contains(t.DEPT_DEPARTMENT_ID.Value)).ToList();

                //按部门分组
                if (finalNoticeTask.Any())
                {
                    // Every key is non-null because of the filter above, so t.Key.Value in the
                    // loop cannot throw.
                    var departGroupData = finalNoticeTask.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                    departGroupData.ForEach(t =>
                    {
                        T_BI_SYSTEM_RUN_SUMMARY summary = new T_BI_SYSTEM_RUN_SUMMARY();
                        summary.DEPARTMENT_ID = t.Key.Value;
                        summary.ORG_ID = filter.OrgId;
                        var depart_info = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        summary.DEPARTMENT_NAME = depart_info?.NAME;
                        // TYPE is set to Year on every row, whatever the length of the chosen
                        // window.
                        summary.TYPE = BIEnums.FilterTimeType.Year;
                        // Each row in a group already carries the key's department, so TOTAL_QTY
                        // is the group size. Status 1 counts as finished, 2 as finished late and 0
                        // as unfinished; any other status counts only toward the total.
                        summary.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                        summary.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                        summary.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                        summary.UNFINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                        summary.DEPARTMENT_TYPE = FMDepartmentType.部门;

                        // Late completions count toward FINISH_RATE but not NORMAL_FINISH_RATE,
                        // and the "0" format rounds to a whole percent. Example: statuses 1, 2 and
                        // 0 give 2/3*100 = 66.67, shown as "67", and 1/3*100 = 33.33, shown as
                        // "33".
                        var rate = summary.TOTAL_QTY == 0 ? 0 : ((summary.FINISH_QTY + summary.OVER_FINISH_QTY) * 1.0 / summary.TOTAL_QTY) * 100;
                        summary.FINISH_RATE = rate.ToString("0");
                        var normalRate = summary.TOTAL_QTY == 0 ? 0 : (summary.FINISH_QTY * 1.0 / summary.TOTAL_QTY) * 100;
                        summary.NORMAL_FINISH_RATE = normalRate.ToString("0");

                        departSummary.Add(summary);


                    });

                    odata.departData = departSummary;
                }

                // Tasks with a null module name are left out, so no group with a null key is
                // formed.
                var finalNoticeMouldTask = finalNoticeTask.Where(t => t.MOUDLE_NAME != null).ToList();

                if (finalNoticeMouldTask.Any())
                {
                    var mouldGroupData = finalNoticeMouldTask.GroupBy(t => t.MOUDLE_NAME).ToList();
                    mouldGroupData.ForEach(t =>
                    {
                        T_BI_MOULD_RUN_SUMMARY summary = new T_BI_MOULD_RUN_SUMMARY();
                        summary.MOUDLE_NAME = t.Key;
                        summary.ORG_ID = filter.OrgId;
                        summary.TYPE = BIEnums.FilterTimeType.Year;
                        summary.TOTAL_QTY = t.Where(m => m.MOUDLE_NAME == t.Key).Count();
                        summary.FINISH_QTY = t.Where(m => m.MOUDLE_NAME == t.Key && m.NOTICE_STATUS == 1).Count();
                        summary.OVER_FINISH_QTY = t.Where(m => m.MOUDLE_NAME == t.Key && m.NOTICE_STATUS == 2).Count();
                        // Here unfinished is the remainder, so any status other than 1 or 2 lands
                        // in UNFINISH_QTY, whereas department rows count only status 0.
                        summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;

                        var rate = summary.TOTAL_QTY == 0 ? 0 : ((summary.FINISH_QTY + summary.OVER_FINISH_QTY) * 1.0 / summary.TOTAL_QTY) * 100;
                        summary.FINISH_RATE = rate.ToString("0");
                        var normalRate = summary.TOTAL_QTY == 0 ? 0 : (summary.FINISH_QTY * 1.0 / summary.TOTAL_QTY) * 100;
                        summary.NORMAL_FINISH_RATE = normalRate.ToString("0");

                        mouldSummary.Add(summary);
                    });
                    // mouldData is set only when at least one task has a module name,
                    // independently of whether departData was set.
                    odata.mouldData = mouldSummary;
                }
            }
            return odata;
        }


        #endregion
    }
}
