/*
 * For one department and a date range, counts notification tasks and returns completion summaries
 * grouped at the DEPT, SHOP and CLASS department levels. The inputs are checked first. Tasks
 * created in the inclusive range whose DEPT_DEPARTMENT_ID equals the given department are then
 * loaded, along with enabled, undeleted departments used only to look up names and parents. Three
 * near-identical grouping passes each append rows to one shared list. Each row holds a total,
 * finished (status 1), overdue-finished (status 2) and unfinished counts, plus two whole-number
 * percentage strings.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK> 
    {
        #region 执行状态分析（管理）

        [HttpPost]
        [Route("GetDepartmentAnalyze")]
        public JsonActionResult<List<T_BI_SYSTEM_RUN_SUMMARY>> GetDepartmentAnalyze([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                // Parameter1 is the start date and Parameter2 the end date, and both are required.
                if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
                {
                    throw new Exception("请先选择时间开始时间和结束时间");
                }
                if (string.IsNullOrEmpty(pageFilter.Keyword))
                {
                    throw new Exception("部门未传入，请联系管理员");
                }

                var filter = new BaseFilter(pageFilter.OrgId);
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                var year = DateTime.Parse(pageFilter.Parameter1);
                var yearEnd = DateTime.Parse(pageFilter.Parameter2);
                // Days counted inclusively, for example start 1st and end 31st of a month gives 30
                // + 1 = 31. If the end is before the start, this is zero or negative and still
                // passes the check below.
                var days = yearEnd.Subtract(year).Days + 1;

                // Spans of up to 179 inclusive days pass, and 180 is rejected.
                if (!(days < 180))
                    throw new Exception("查询时间不能超过6个月!");

                // Keyword carries the department id, and Guid.Parse throws if it is not a GUID.
                var departmentId = Guid.Parse(pageFilter.Keyword);
                var departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();
                // Midnight after the end date, so tasks created at any time on the last day are
                // included. The start keeps its time part, so it is not widened to midnight.
                var endExclusive = yearEnd.Date.AddDays(1);
                // This query gets its own BaseFilter so the SelectField set on filter just below
                // does not trim task columns.
                var notificationTaskInfos = GetEntities<T_BI_NOTIFICATION_TASK>(t =>
                    t.CREATE_DATE >= year && t.CREATE_DATE < endExclusive &&
                    t.DEPT_DEPARTMENT_ID == departmentId, new BaseFilter(pageFilter.OrgId)).ToList();
                // The department load keeps only the fields used here, which are the name and
                // parent.
                filter.SelectField = new List<string>() { "ID", "PARENT_ID", "NAME", "Nav_Parent", "DEPARTMENT_TYPE" };
                // Departments that are deleted or have ENABLE_STATUS other than 0 are not found
                // below, so their rows get a null name and parent.
                var departmentInfos = GetEntities<T_FM_DEPARTMENT>(t =>  !t.IS_DELETED && t.ENABLE_STATUS == 0, filter).ToList();

                #region 部部门统计

                // Every loaded task already has DEPT_DEPARTMENT_ID equal to departmentId, so this
                // pass yields at most one row. The DEPT and SHOP passes skip tasks with a null
                // MOUDLE_NAME, but the CLASS pass does not, so the level totals can differ.
                var departTasks = notificationTaskInfos.Where(t => t.DEPT_DEPARTMENT_ID != null && t.MOUDLE_NAME != null).ToList();
                var shopTasks = notificationTaskInfos.Where(t => t.SHOP_DEPARTMENT_ID != null && t.MOUDLE_NAME != null).ToList();
                var classTasks = notificationTaskInfos.Where(t => t.CLASS_DEPARTMENT_ID != null).ToList();

                if (departTasks.Any())
                {
                    // The key is nullable, and .Value is safe because null ids were filtered out
                    // above.
                    var departGroups = departTasks.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                    departGroups.ForEach(t =>
                    {
                        var departStatis = new T_BI_SYSTEM_RUN_SUMMARY();
                        departStatis.DEPARTMENT_ID = t.Key.Value;
                        departStatis.ORG_ID = pageFilter.OrgId;
                        var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        departStatis.DEPARTMENT_NAME = department?.NAME;
                        departStatis.TYPE = BIEnums.FilterTimeType.Year;
                        // The Where repeats the group key test, so this equals the group size.
                        departStatis.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                        departStatis.FINISH_QTY = t.Where(m =>
                            m.DEPT_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 1).Count();
                        departStatis.OVER_FINISH_QTY = t.Where(m =>
                            m.DEPT_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 2).Count();
                        // Unfinished is the remainder and covers any status other than 1 or 2. For
                        // example, 10 total, 6 with status 1 and 2 with status 2 leaves 2
                        // unfinished.
                        departStatis.UNFINISH_QTY = departStatis.TOTAL_QTY - departStatis.FINISH_QTY -
                                                    departStatis.OVER_FINISH_QTY;
                        // Rows at this level leave PARENT_DEPARTMENT_ID unset, unlike the SHOP and
                        // CLASS rows.
                        departStatis.DEPARTMENT_TYPE = FMDepartmentType.部门;
                        // The overall rate counts overdue completions as done. For 6 + 2 of 10
                        // this gives 80, so "80". The zero guard never fires here because groups
                        // are never empty.
                        var departRate = departStatis.TOTAL_QTY == 0 ? 0
                            : (double)(departStatis.FINISH_QTY + departStatis.OVER_FINISH_QTY) /
                              departStatis.TOTAL_QTY * 100;
                        // Format "0" rounds to a whole number, so 66.67 becomes "67".
                        departStatis.FINISH_RATE = departRate.ToString("0");
                        var normalDepartRate = departStatis.TOTAL_QTY == 0 ? 0
                            : (double)departStatis.FINISH_QTY / departStatis.TOTAL_QTY * 100;
                        // The normal rate counts only on-time completions, so 6 of 10 gives "60".
                        departStatis.NORMAL_FINISH_RATE = normalDepartRate.ToString("0");
                        departSummary.Add(departStatis);
                    });
                }

                #endregion

                #region 车间统计

                if (shopTasks.Any())
                {
                    // One row is made for each distinct workshop id found among this department's
                    // tasks.
                    var shopGroups = shopTasks.GroupBy(t => t.SHOP_DEPARTMENT_ID).ToList();
                    shopGroups.ForEach(t =>
                    {
                        var shopStatis = new T_BI_SYSTEM_RUN_SUMMARY();
                        shopStatis.DEPARTMENT_ID = t.Key.Value;
                        shopStatis.ORG_ID = pageFilter.OrgId;
                        var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        shopStatis.DEPARTMENT_NAME = department?.NAME;
                        // The parent comes from the department lookup and is null when the
                        // workshop is not in departmentInfos.
                        shopStatis.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
                        shopStatis.TYPE = BIEnums.FilterTimeType.Year;
                        shopStatis.TOTAL_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value).Count();
                        shopStatis.FINISH_QTY = t.Where(m =>
                            m.SHOP_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 1).Count();
                        shopStatis.OVER_FINISH_QTY = t.Where(m =>
                            m.SHOP_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 2).Count();
                        // The same remainder rule applies, covering statuses other than 1 and 2.
                        shopStatis.UNFINISH_QTY = shopStatis.TOTAL_QTY - shopStatis.FINISH_QTY - shopStatis.OVER_FINISH_QTY;
                        shopStatis.DEPARTMENT_TYPE = FMDepartmentType.车间;
                        var shopRate = shopStatis.TOTAL_QTY == 0 ? 0
                            : (double)(shopStatis.FINISH_QTY + shopStatis.OVER_FINISH_QTY) /
                              shopStatis.TOTAL_QTY * 100;
                        shopStatis.FINISH_RATE = shopRate.ToString("0");
                        var normalShopRate = shopStatis.TOTAL_QTY == 0 ? 0
                            : (double)shopStatis.FINISH_QTY / shopStatis.TOTAL_QTY * 100;
                        shopStatis.NORMAL_FINISH_RATE = normalShopRate.ToString("0");
                        departSummary.Add(shopStatis);
                    });
                }

                #endregion

                #region 班组统计

                if (classTasks.Any())
                {
                    // One row is made for each distinct CLASS_DEPARTMENT_ID, including tasks with
                    // no MOUDLE_NAME.
                    var classGroups = classTasks.GroupBy(t => t.CLASS_DEPARTMENT_ID).ToList();
                    classGroups.ForEach(t =>
                    {
                        var classStatis = new T_BI_SYSTEM_RUN_SUMMARY();
                        classStatis.DEPARTMENT_ID = t.Key.Value;
                        classStatis.ORG_ID = pageFilter.OrgId;
                        var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                        classStatis.DEPARTMENT_NAME = department?.NAME;
                        classStatis.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
                        classStatis.TYPE = BIEnums.FilterTimeType.Year;
                        classStatis.TOTAL_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value).Count();
                        classStatis.FINISH_QTY = t.Where(m =>
                            m.CLASS_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 1).Count();
                        classStatis.OVER_FINISH_QTY = t.Where(m =>
                            m.CLASS_DEPARTMENT_ID == t.Key.Value &&
                            m.NOTICE_STATUS == 2).Count();
                        // Counts at this level can exceed the SHOP and DEPT totals because
                        // MOUDLE_NAME is not filtered here.
                        classStatis.UNFINISH_QTY = classStatis.TOTAL_QTY - classStatis.FINISH_QTY - classStatis.OVER_FINISH_QTY;
                        classStatis.DEPARTMENT_TYPE = FMDepartmentType.班组;
                        var classRate = classStatis.TOTAL_QTY == 0 ? 0
                            : (double)(classStatis.FINISH_QTY + classStatis.OVER_FINISH_QTY) /
                              classStatis.TOTAL_QTY * 100;
                        classStatis.FINISH_RATE = classRate.ToString("0");
                        var normalClassRate = classStatis.TOTAL_QTY == 0 ? 0
                            : (double)classStatis.FINISH_QTY / classStatis.TOTAL_QTY * 100;
                        classStatis.NORMAL_FINISH_RATE = normalClassRate.ToString("0");
                        departSummary.Add(classStatis);
                    });
                }

                #endregion
                // The list holds the DEPT row first, then SHOP rows, then CLASS rows, each in
                // first-appearance order from GroupBy. It is empty when no tasks matched.
                return departSummary;
            });
        }

        #endregion
    }
}
