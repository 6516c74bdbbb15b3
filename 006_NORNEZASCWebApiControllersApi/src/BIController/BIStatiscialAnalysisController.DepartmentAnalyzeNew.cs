/*
 * Summarises, per organisational unit, how many notification tasks created in a requested date
 * range were finished on time, finished late or left unfinished. The endpoint validates and parses
 * the two date parameters, loads the organisation's non-deleted tasks in that range and its
 * enabled departments, then groups the tasks three times: by department id, workshop id and team
 * id. Each group becomes one summary row with counts and two whole-number percentage strings,
 * looked up against the department list for its name. The rows from all three levels are returned
 * as one list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using AutoMapper.Execution;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 部门分析

        /// <summary>
        ///部门分析 - 2023081020108
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("GetDepartmentAnalyzeNew")]
        public JsonActionResult<List<T_BI_SYSTEM_RUN_SUMMARY>> GetDepartmentAnalyzeNew([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                var starTime = DateTime.Now;
                // Both dates must be present; they are read with DateTime.Parse, so a value that
                // cannot be parsed throws there instead of here.
                if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
                {
                    throw new Exception("请先选择时间开始时间和结束时间");
                }
                // This filter is used only for the department query, because the task query builds
                // its own, so the field list set on it below never narrows the task columns.
                var f = new BaseFilter(pageFilter.OrgId);
                var year = DateTime.Parse(pageFilter.Parameter1);
                var yearEnd = DateTime.Parse(pageFilter.Parameter2);
                TimeSpan timeSpan = yearEnd.Subtract(year);
                // The six-month floor uses the current time of day, so a start date exactly six
                // months back at midnight is already rejected once that day's clock is past
                // midnight.
                if (year < DateTime.Now.AddMonths(-6))
                {
                    throw new Exception("查询时间不能小于" + DateTime.Now.AddMonths(-6));
                }
                // Days are counted inclusively: 1 Jan to 10 Jan gives 9 + 1 = 10, so a range of
                // 180 or more days fails and 179 is the longest accepted.
                var day = (timeSpan.Days + 1);
                if (day >= 180)
                {
                    throw new Exception("查询时间不能超过6个月!");
                }

                var departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();
                // Both bounds are inclusive on CREATE_DATE. A date-only end value covers the whole
                // end day.
                var queryEnd = yearEnd.TimeOfDay == TimeSpan.Zero ? yearEnd.AddDays(1).AddTicks(-1) : yearEnd;
                // All matching tasks are loaded into memory, and every count below is computed
                // from this list.
                var taskList = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(t => t.IS_DELETED == false && t.CREATE_DATE >= year && t.CREATE_DATE <= queryEnd, new BaseFilter(pageFilter.OrgId)).ToList();
                // Only ID, NAME and PARENT_ID are read from the departments below, so loading is
                // limited to these columns.
                f.SelectField = new List<string> { "ID", "PARENT_ID", "NAME", "Nav_Parent", "DEPARTMENT_TYPE" };  
                var departmentInfos = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, filter:f).ToList();//部门集合
                // A task can carry a department, workshop and team id at once, so it is counted
                // once at each level it has an id for.
                var deptList = taskList.Where(t => t.DEPT_DEPARTMENT_ID != null).ToList();
                var shopList = taskList.Where(t => t.SHOP_DEPARTMENT_ID != null).ToList();
                var classShopList = taskList.Where(t => t.CLASS_DEPARTMENT_ID != null).ToList();

                //部门
                if (deptList.Any())
                {
                    // Null keys were removed above, so Key.Value always has a value.
                    var by = deptList.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                    by.ForEach(t =>
                    {
                        var entity = new T_BI_SYSTEM_RUN_SUMMARY();
                        entity.DEPARTMENT_ID = t.Key.Value;
                        entity.ORG_ID = pageFilter.OrgId;
                        // A unit missing from the enabled departments still gets a row, with a
                        // null name.
                        var depInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        entity.DEPARTMENT_NAME = depInfo?.NAME;
                        entity.TYPE = BIEnums.FilterTimeType.Summary1;
                        // The Where repeats the group key, so it matches every element and
                        // TOTAL_QTY is the group size; tasks whose status is not 0, 1 or 2 count
                        // only toward the total.
                        entity.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                        entity.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();//正常完工数量
                        entity.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();//超期完工数量
                        entity.UNFINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();//未完工数量
                        entity.DEPARTMENT_TYPE = FMDepartmentType.部门;
                        // Example: 10 tasks, 6 on time and 2 late give (6 + 2) / 10 × 100 = 80,
                        // written "80", while the normal rate is "60"; "0" rounds to a whole
                        // number, so 2 of 3 gives 66.67 and then "67". The zero check guards the
                        // division.
                        var finishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)(entity.FINISH_QTY + entity.OVER_FINISH_QTY) / entity.TOTAL_QTY * 100;
                        entity.FINISH_RATE = finishRate.ToString("0");

                        var normalFinishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)entity.FINISH_QTY / entity.TOTAL_QTY * 100;
                        entity.NORMAL_FINISH_RATE = normalFinishRate.ToString("0");
                        departSummary.Add(entity);
                    });
                }
                //车间
                if (shopList.Any())
                {
                    var dt = shopList.GroupBy(t => t.SHOP_DEPARTMENT_ID).ToList();
                    dt.ForEach(t =>
                    {
                        var entity = new T_BI_SYSTEM_RUN_SUMMARY();
                        entity.DEPARTMENT_ID = t.Key.Value;
                        entity.ORG_ID = pageFilter.OrgId;
                        var depInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        entity.DEPARTMENT_NAME = depInfo?.NAME;
                        // Unlike department rows, workshop rows record the parent department id
                        // from the lookup, which is null when the unit is not found.
                        entity.PARENT_DEPARTMENT_ID = depInfo?.PARENT_ID;
                        entity.TYPE = BIEnums.FilterTimeType.Summary1;
                        entity.TOTAL_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value).Count();//计划任务数量
                        entity.FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();//正常完工数量
                        entity.OVER_FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();//超期完工数量
                        entity.UNFINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();//未完工数量
                        entity.DEPARTMENT_TYPE = FMDepartmentType.车间;
                        var finishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)(entity.FINISH_QTY + entity.OVER_FINISH_QTY) / entity.TOTAL_QTY * 100;
                        entity.FINISH_RATE = finishRate.ToString("0");

                        var normalFinishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)entity.FINISH_QTY / entity.TOTAL_QTY * 100;
                        entity.NORMAL_FINISH_RATE = normalFinishRate.ToString("0");
                        departSummary.Add(entity);
                    });
                }
                //班组
                if (classShopList.Any())
                {
                    // Team rows follow the same steps as workshop rows, including the parent id.
                    var gx = classShopList.GroupBy(t => t.CLASS_DEPARTMENT_ID).ToList();
                    gx.ForEach(t =>
                    {
                        var entity = new T_BI_SYSTEM_RUN_SUMMARY();
                        entity.DEPARTMENT_ID = t.Key.Value;
                        entity.ORG_ID = pageFilter.OrgId;
                        var depInfo = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        entity.DEPARTMENT_NAME = depInfo?.NAME;
                        entity.PARENT_DEPARTMENT_ID = depInfo?.PARENT_ID;
                        entity.TYPE = BIEnums.FilterTimeType.Summary1;
                        entity.TOTAL_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value).Count();//计划任务数量
                        entity.FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();//正常完工数量
                        entity.OVER_FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();//超期完工数量
                        entity.UNFINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();//未完工数量
                        entity.DEPARTMENT_TYPE = FMDepartmentType.班组;
                        var finishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)(entity.FINISH_QTY + entity.OVER_FINISH_QTY) / entity.TOTAL_QTY * 100;
                        entity.FINISH_RATE = finishRate.ToString("0");

                        var normalFinishRate = entity.TOTAL_QTY == 0 ? 0 : (decimal)entity.FINISH_QTY / entity.TOTAL_QTY * 100;
                        entity.NORMAL_FINISH_RATE = normalFinishRate.ToString("0");
                        departSummary.Add(entity);
                    });
                }
                // Department rows come first, then workshop rows, then team rows; within each
                // level, groups keep the order in which their ids first appear among the tasks. No
                // tasks gives an empty list.
                return departSummary;

            });
        }
        #endregion

    }
}
