/*
 * Turns one group of notification tasks into a completion summary row for a workshop or for a
 * team, and appends it to a list the caller owns. Both methods follow the same steps. They take
 * the department id from the group key and look up its name and parent in the supplied department
 * list. They count tasks by notice status and derive whole-number percentage strings. The workshop
 * version matches tasks on the shop department id and the team version on the class department id.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// BI看板-系统综合概况模块
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 按车间汇总通知任务完成情况
        /// </summary>
        private void AddShopTaskSummary(IGrouping<Guid?, T_BI_NOTIFICATION_TASK> group, List<T_FM_DEPARTMENT> departmentInfos, List<T_BI_SYSTEM_RUN_SUMMARY> departSummary, KeywordPageFilter pageFilter)
        {
            // The group key must be non-null, because Value throws on a null Guid?, so callers
            // should drop or filter tasks without a shop department first.
            var departmentId = group.Key.Value;
            var summary = new T_BI_SYSTEM_RUN_SUMMARY();
            summary.DEPARTMENT_ID = departmentId;
            summary.ORG_ID = pageFilter.OrgId;
            // If the id is absent from departmentInfos, the name and parent stay null but the row
            // is still added.
            var department = departmentInfos.FirstOrDefault(m => m.ID == departmentId);
            summary.DEPARTMENT_NAME = department?.NAME;
            summary.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
            summary.TYPE = BIEnums.FilterTimeType.All;
            // Only tasks whose shop id equals the key are counted, so tasks grouped on another key
            // are left out.
            summary.TOTAL_QTY = group.Count(m => m.SHOP_DEPARTMENT_ID == departmentId);
            // Status 1 counts as finished and status 2 as over-finished; any other status falls
            // into the unfinished remainder.
            summary.FINISH_QTY = group.Count(m => m.SHOP_DEPARTMENT_ID == departmentId && m.NOTICE_STATUS == 1);
            summary.OVER_FINISH_QTY = group.Count(m => m.SHOP_DEPARTMENT_ID == departmentId && m.NOTICE_STATUS == 2);
            summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;
            summary.DEPARTMENT_TYPE = FMDepartmentType.车间;
            // The zero guard returns 0 instead of NaN from 0/0. For example, 6 tasks with 4
            // finished and 1 over-finished give 5/6*100 = 83.3, formatted as "83".
            double finishRate = summary.TOTAL_QTY == 0 ? 0d : (double)(summary.FINISH_QTY + summary.OVER_FINISH_QTY) / summary.TOTAL_QTY * 100d;
            summary.FINISH_RATE = finishRate.ToString("0");
            // With the same numbers, only the 4 status-1 tasks count, giving 66.7, formatted as
            // "67".
            double normalFinishRate = summary.TOTAL_QTY == 0 ? 0d : (double)summary.FINISH_QTY / summary.TOTAL_QTY * 100d;
            summary.NORMAL_FINISH_RATE = normalFinishRate.ToString("0");
            departSummary.Add(summary);
        }

        /// <summary>
        /// 按班组汇总通知任务完成情况
        /// </summary>
        private void AddClassTaskSummary(IGrouping<Guid?, T_BI_NOTIFICATION_TASK> group, List<T_FM_DEPARTMENT> departmentInfos, List<T_BI_SYSTEM_RUN_SUMMARY> departSummary, KeywordPageFilter pageFilter)
        {
            // As in the workshop version, the key must not be null.
            var departmentId = group.Key.Value;
            var summary = new T_BI_SYSTEM_RUN_SUMMARY();
            summary.DEPARTMENT_ID = departmentId;
            summary.ORG_ID = pageFilter.OrgId;
            var department = departmentInfos.FirstOrDefault(m => m.ID == departmentId);
            summary.DEPARTMENT_NAME = department?.NAME;
            summary.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
            summary.TYPE = BIEnums.FilterTimeType.All;
            // Tasks are matched on the class department id, so one task may appear in both a
            // workshop and a team summary.
            summary.TOTAL_QTY = group.Count(m => m.CLASS_DEPARTMENT_ID == departmentId);
            summary.FINISH_QTY = group.Count(m => m.CLASS_DEPARTMENT_ID == departmentId && m.NOTICE_STATUS == 1);
            summary.OVER_FINISH_QTY = group.Count(m => m.CLASS_DEPARTMENT_ID == departmentId && m.NOTICE_STATUS == 2);
            summary.UNFINISH_QTY = summary.TOTAL_QTY - summary.FINISH_QTY - summary.OVER_FINISH_QTY;
            summary.DEPARTMENT_TYPE = FMDepartmentType.班组;
            double finishRate = summary.TOTAL_QTY == 0 ? 0d : (double)(summary.FINISH_QTY + summary.OVER_FINISH_QTY) / summary.TOTAL_QTY * 100d;
            summary.FINISH_RATE = finishRate.ToString("0");
            double normalFinishRate = summary.TOTAL_QTY == 0 ? 0d : (double)summary.FINISH_QTY / summary.TOTAL_QTY * 100d;
            summary.NORMAL_FINISH_RATE = normalFinishRate.ToString("0");
            departSummary.Add(summary);
        }
    }
}
