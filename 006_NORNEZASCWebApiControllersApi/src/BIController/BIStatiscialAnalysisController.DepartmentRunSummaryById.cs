/*
 * Builds completion statistics for notification tasks of one department over a date range, for BI
 * display. The request is checked for start date, end date and department id, and the range is
 * capped before anything is loaded. Tasks for that department and the enabled department records
 * are each loaded once. The tasks are then grouped three times (by department, workshop and team
 * id), and each group becomes one summary row with counts and rounded percentage rates. All rows
 * go into one flat list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// BI统计分析（化成品车间）
    /// <para>@描述：api/BI/BIStatiscialAnalysisController</para>
    /// <para>@时间：2025-01-20 01:43:09</para>
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 未弃用方法

        /// <summary>
        /// 获取通知单
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        public List<T_BI_SYSTEM_RUN_SUMMARY> HZTGetScatteredDataById(KeywordPageFilter pageFilter)
        {
            var dateTime = DateTime.Now;



            // Parameter1 is the start date and Parameter2 the end date; both must be non-empty
            // before parsing.
            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间开始时间和结束时间");
            }

            if (string.IsNullOrEmpty(pageFilter.Keyword))
            {
                throw new Exception("部门未传入，请联系管理员");
            }

            BaseFilter filter = new BaseFilter(pageFilter.OrgId);

            // DateTime.Parse throws on text that is not a date, so a bad value ends the request
            // with an exception rather than an empty result.
            var year = DateTime.Parse(pageFilter.Parameter1);
            var yearEnd = DateTime.Parse(pageFilter.Parameter2);

            TimeSpan daysDiff = yearEnd.Subtract(year);
            // The count includes both ends: start 1 Jan and end 10 Jan give Days 9, so daysCount
            // is 10.
            int daysCount = (int)daysDiff.Days + 1;

            // Ranges of 180 or more inclusive days are rejected, so 179 is the longest allowed. An
            // end before the start gives a count of zero or less, passes this check and matches no
            // tasks.
            if (daysCount >= 180) throw new Exception("查询时间不能超过6个月!");

            // Guid.Parse throws if Keyword is not a valid GUID.
            var departmentId = Guid.Parse(pageFilter.Keyword);

            List<T_BI_SYSTEM_RUN_SUMMARY> departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();

            // Only tasks whose department is the requested one are loaded, so the department-level
            // rows below hold at most that one department. The end day is counted whole.
            var endExclusive = yearEnd.Date.AddDays(1);
            var noticeTasks = this.GetEntities<T_BI_NOTIFICATION_TASK>(t => t.CREATE_DATE >= year && t.CREATE_DATE < endExclusive && t.DEPT_DEPARTMENT_ID == departmentId, new BaseFilter(pageFilter.OrgId)).ToList();

            // Only these columns are loaded; the summaries read only ID, NAME and PARENT_ID.
            filter.SelectField = new List<string> { "ID", "PARENT_ID", "NAME", "Nav_Parent", "DEPARTMENT_TYPE" };
            // Only departments that are not deleted and have ENABLE_STATUS 0 are looked up, so a
            // task pointing at any other department gets a null name and parent.
            var departmentInfos = this.GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED && t.ENABLE_STATUS == 0, filter).ToList();

            //部门
            var noticeDepartments = noticeTasks.Where(t => t.DEPT_DEPARTMENT_ID != null && t.MOUDLE_NAME != null).ToList();

            //车间
            var noticeShopDepartments = noticeTasks.Where(t => t.SHOP_DEPARTMENT_ID != null && t.MOUDLE_NAME != null).ToList();

            //班组
            var noticeClassDepartments = noticeTasks.Where(t => t.CLASS_DEPARTMENT_ID != null).ToList();

            if (noticeDepartments.Any())
            {
                // Because the query already filtered on one department id, this yields at most one
                // group.
                var noticeGroupingDepartments = noticeDepartments.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                noticeGroupingDepartments.ForEach(t =>
                {
                    T_BI_SYSTEM_RUN_SUMMARY summary = new T_BI_SYSTEM_RUN_SUMMARY();
                    // Key.Value cannot fail here, since null ids were filtered out above.
                    summary.DEPARTMENT_ID = t.Key.Value;
                    summary.ORG_ID = pageFilter.OrgId;
                    var departmentInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    summary.DEPARTMENT_NAME = departmentInfo?.NAME;
                    // TYPE is set to Today whatever date range was requested.
                    summary.TYPE = BIEnums.FilterTimeType.Today;
                    // The inner Where repeats the grouping key, so TOTAL_QTY equals the group
                    // size.
                    summary.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                    // NOTICE_STATUS 1 counts toward FINISH_QTY and 2 toward OVER_FINISH_QTY.
                    summary.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    summary.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    // Any other status lands here: 10 tasks with 6 at status 1 and 2 at status 2
                    // leave 2 unfinished.
                    summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;
                    summary.DEPARTMENT_TYPE = FMDepartmentType.部门;

                    // Both finish kinds count toward FINISH_RATE: 6 and 2 of 10 give "80", and
                    // NORMAL_FINISH_RATE gives "60". Format "0" rounds to a whole number (2 of 3
                    // gives "67"), and an empty group gives "0" instead of dividing by zero.
                    double RateTemp = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY + summary.OVER_FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.FINISH_RATE = RateTemp.ToString("0");
                    double RateTemp2 = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.NORMAL_FINISH_RATE = RateTemp2.ToString("0");
                    departSummary.Add(summary);
                });
            }

            if (noticeShopDepartments.Any())
            {
                // One row per workshop found under the requested department, so several rows can
                // appear at this level.
                var noticeGroupingShopDepartments = noticeShopDepartments.GroupBy(t => t.SHOP_DEPARTMENT_ID).ToList();
                noticeGroupingShopDepartments.ForEach(t =>
                {
                    T_BI_SYSTEM_RUN_SUMMARY summary = new T_BI_SYSTEM_RUN_SUMMARY();
                    summary.DEPARTMENT_ID = t.Key.Value;
                    summary.ORG_ID = pageFilter.OrgId;
                    var departmentInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    summary.DEPARTMENT_NAME = departmentInfo?.NAME;
                    // Workshop and team rows carry the parent from the department record;
                    // department-level rows leave it unset.
                    summary.PARENT_DEPARTMENT_ID = departmentInfo?.PARENT_ID;
                    summary.TYPE = BIEnums.FilterTimeType.Today;
                    summary.TOTAL_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value).Count();
                    summary.FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    summary.OVER_FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;
                    summary.DEPARTMENT_TYPE = FMDepartmentType.车间;

                    double RateTemp = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY + summary.OVER_FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.FINISH_RATE = RateTemp.ToString("0");
                    double RateTemp2 = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.NORMAL_FINISH_RATE = RateTemp2.ToString("0");
                    departSummary.Add(summary);
                });
            }

            if (noticeClassDepartments.Any())
            {
                // Team rows follow the same counting and rate rules as the two levels above.
                var noticeGroupingCalssDepartments = noticeClassDepartments.GroupBy(t => t.CLASS_DEPARTMENT_ID).ToList();
                noticeGroupingCalssDepartments.ForEach(t =>
                {
                    T_BI_SYSTEM_RUN_SUMMARY summary = new T_BI_SYSTEM_RUN_SUMMARY();
                    summary.DEPARTMENT_ID = t.Key.Value;
                    summary.ORG_ID = pageFilter.OrgId;
                    var departmentInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    summary.DEPARTMENT_NAME = departmentInfo?.NAME;
                    summary.PARENT_DEPARTMENT_ID = departmentInfo?.PARENT_ID;
                    summary.TYPE = BIEnums.FilterTimeType.Today;
                    summary.TOTAL_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value).Count();
                    summary.FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    summary.OVER_FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;
                    summary.DEPARTMENT_TYPE = FMDepartmentType.班组;

                    double RateTemp = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY + summary.OVER_FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.FINISH_RATE = RateTemp.ToString("0");
                    double RateTemp2 = (summary.TOTAL_QTY) == 0 ? 0 : ((double)(summary.FINISH_QTY) / (double)summary.TOTAL_QTY * 100);
                    summary.NORMAL_FINISH_RATE = RateTemp2.ToString("0");
                    departSummary.Add(summary);
                });
            }


            // Rows come in level order: department, then workshops, then teams. No matching tasks
            // gives an empty list.
            return departSummary;


        }
        #endregion
    }
}
