/*
 * Turns task report rows into chart summaries of completion per organisational unit. It loads the
 * organisation's department list once, and uses it only to look up names and parents. It then
 * fetches the report rows for the page filter and groups them three times, by department, workshop
 * and team ID. Each group becomes one T_BI_SYSTEM_RUN_SUMMARY with status counts and two
 * percentage strings, and every group from the three passes is returned in one list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.Utility;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 一览分析管理
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 点击设备和点击部门图表刷新
        /// </summary>
        /// <param name="pageFilter"></param>
        public async Task<List<T_BI_SYSTEM_RUN_SUMMARY>> RefreshGraphicalData(BIFilter pageFilter)
        {
            // Its entries are matched to group keys by ID only to fill DEPARTMENT_NAME and, for
            // workshop and team rows, PARENT_DEPARTMENT_ID.
            var departmentInfos = await serviceContext.FMService.GetDepartmentListAsync(new KeywordFilter { OrgId = pageFilter.OrgId });

            // Collects the rows of all three passes, so a caller gets one flat list rather than
            // one per level.
            List<T_BI_SYSTEM_RUN_SUMMARY> departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();
            //获取按时完成报表数据
            var taskList = serviceContext.BIService.GetBIOutputTeportViewsByTime(pageFilter);

            // Department rows come first, then workshop rows, then team rows, all added to the
            // same list. One task is counted once at each level where it has an ID; as in the
            // sibling summaries, tasks without one are left out there, so Key.Value cannot throw.
            var taskDepartment = taskList.Where(m => m.DEPT_DEPARTMENT_ID != null).GroupBy(m => m.DEPT_DEPARTMENT_ID);
            foreach (var t in taskDepartment)
            {
                T_BI_SYSTEM_RUN_SUMMARY model = new T_BI_SYSTEM_RUN_SUMMARY();
                model.DEPARTMENT_ID = t.Key.Value;
                model.ORG_ID = pageFilter.OrgId;
                // A key with no matching department leaves the name null instead of failing.
                // Department rows never get a parent ID set.
                var table = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                model.DEPARTMENT_NAME = table?.NAME;
                model.TYPE = BIEnums.FilterTimeType.Today;
                // The ID check repeats the group key, so every row passes and TOTAL_QTY is the
                // group size. NOTICE_STATUS 1, 2 and 0 fill the three buckets below. A row with
                // any other status adds to the total only, so the buckets need not sum to it.
                model.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                model.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                model.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                model.UNFINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                model.DEPARTMENT_TYPE = FMDepartmentType.公司;
                // Both finished statuses count here. For example, 7 tasks with 4 at status 1 and 2
                // at status 2 give (4+2)/7*100 = 85.71, which ToString("0") rounds and writes as
                // "86".
                var Rate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY + model.OVER_FINISH_QTY) / model.TOTAL_QTY * 100;
                model.FINISH_RATE = Rate.ToString("0");
                // Only status 1 counts here, so the same 7 tasks give 4/7*100 = 57.14, written as
                // "57".
                var NFRate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY) / model.TOTAL_QTY * 100;
                model.NORMAL_FINISH_RATE = NFRate.ToString("0");
                departSummary.Add(model);
            }


            // The same counting, grouped by workshop ID.
            foreach (var t in taskList.Where(m => m.SHOP_DEPARTMENT_ID != null).GroupBy(m => m.SHOP_DEPARTMENT_ID))
            {
                T_BI_SYSTEM_RUN_SUMMARY model = new T_BI_SYSTEM_RUN_SUMMARY();
                model.DEPARTMENT_ID = t.Key.Value;
                model.ORG_ID = pageFilter.OrgId;
                var table = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                model.DEPARTMENT_NAME = table?.NAME;
                // Unlike department rows, workshop rows carry the parent ID of the matched
                // department, or null when no department matches.
                model.PARENT_DEPARTMENT_ID = table?.PARENT_ID;
                model.TYPE = BIEnums.FilterTimeType.Today;
                model.TOTAL_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value).Count();
                model.FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                model.OVER_FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                model.UNFINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                // Apart from this field and the parent ID, workshop rows have the same shape as
                // department and team rows in the shared list.
                model.DEPARTMENT_TYPE = FMDepartmentType.车间;
                var Rate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY + model.OVER_FINISH_QTY) / model.TOTAL_QTY * 100;
                model.FINISH_RATE = Rate.ToString("0");
                var NFRate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY) / model.TOTAL_QTY * 100;
                model.NORMAL_FINISH_RATE = NFRate.ToString("0");
                departSummary.Add(model);
            }


            // This third pass groups by team ID and builds rows the same way as the workshop pass,
            // including the parent lookup.
            foreach (var t in taskList.Where(m => m.CLASS_DEPARTMENT_ID != null).GroupBy(m => m.CLASS_DEPARTMENT_ID))
            {
                T_BI_SYSTEM_RUN_SUMMARY model = new T_BI_SYSTEM_RUN_SUMMARY();
                model.DEPARTMENT_ID = t.Key.Value;
                model.ORG_ID = pageFilter.OrgId;
                var table = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                model.DEPARTMENT_NAME = table?.NAME;
                model.PARENT_DEPARTMENT_ID = table?.PARENT_ID;
                model.TYPE = BIEnums.FilterTimeType.Today;
                model.TOTAL_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value).Count();
                model.FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                model.OVER_FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                model.UNFINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                // This field marks the row as team level.
                model.DEPARTMENT_TYPE = FMDepartmentType.班组;
                var Rate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY + model.OVER_FINISH_QTY) / model.TOTAL_QTY * 100;
                model.FINISH_RATE = Rate.ToString("0");
                var NFRate = model.TOTAL_QTY == 0 ? 0 : (double)(model.FINISH_QTY) / model.TOTAL_QTY * 100;
                model.NORMAL_FINISH_RATE = NFRate.ToString("0");
                departSummary.Add(model);
            }
            // A unit with no task carrying its ID at a given level produces no row for that level.
            return departSummary;
        }
    }
}
