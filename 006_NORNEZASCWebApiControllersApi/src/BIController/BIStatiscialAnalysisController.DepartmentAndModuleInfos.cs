/*
 * Builds task-completion statistics for a requested time window, grouped by production department
 * and by module name. It checks that both dates are given and at most twelve months apart. It
 * loads non-deleted notification tasks created in that window. Tasks tied to company-type
 * departments (type 3) or to no department are dropped. The rest are counted per department and,
 * where a module name is present, per module. Both result lists are returned on one dynamic
 * object, and each list is attached only when it has entries.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region NEW接口
        /// <summary>
        /// 获取生产单位，
        /// 模具组统计数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetDepartMouldInfos")]
        public JsonActionResult<dynamic> GetDepartMouldInfos([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                dynamic res = new ExpandoObject();

                // Parameter1 is the start and Parameter2 the end of the window, and both are
                // required; an empty value stops the request before any query runs.
                if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception($"请先选择时间段");
                }

                BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                baseFilter.SelectField = new List<string> { nameof(T_FM_DEPARTMENT.ID), nameof(T_FM_DEPARTMENT.CODE), nameof(T_FM_DEPARTMENT.NAME), };

                IEnumerable<T_PF_FORM> FormName = GetEntities<T_PF_FORM>(t => t.ENABLE_STATUS == 0, baseFilter);

                // Both strings are parsed with the current culture, so a value that cannot be read
                // as a date throws here.
                DateTime sTime = Convert.ToDateTime(filter.Parameter1);
                DateTime eTime = Convert.ToDateTime(filter.Parameter2);
                // The end date may be at most twelve months after the start date less a day,
                // compared by date only. A start of 2023-01-15 allows an end up to 2024-01-14; any
                // time of day on that end date still passes.
                var toYear = sTime.AddMonths(12).AddDays(-1).Date;

                // An end date without a time part covers the whole end day in the task query.
                if (toYear < eTime.Date)
                {
                    throw new Exception($"查询时间不能超过12个月!");
                }

                //消息任务列表
                var queryEnd = eTime.TimeOfDay == TimeSpan.Zero ? eTime.AddDays(1).AddTicks(-1) : eTime;
                // The window is inclusive at both ends, from sTime to queryEnd.
                var taskList = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(s => s.IS_DELETED == false && s.CREATE_DATE >= sTime && s.CREATE_DATE <= queryEnd, new BaseFilter(filter.OrgId)).ToList();
                //去重人员id
                var userId = taskList.Select(s => s.USER_ID).Distinct().ToList();

                var userList = GetEntities<T_FM_USER>(t => (userId.Contains(t.ID) && t.ENABLE_STATUS == 0)
                , baseFilter);


                // With no tasks in the window, the returned object has neither departData nor
                // mouldData, so callers must treat both as optional.
                if (taskList.Any())
                {
                    //生产单位列表
                    List<T_BI_SYSTEM_RUN_SUMMARY> departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();
                    //模具类型列表
                    List<T_BI_MOULD_RUN_SUMMARY> mouldSummary = new List<T_BI_MOULD_RUN_SUMMARY>();

                    // baseFilter is reused with a new field list so that the department query
                    // returns the parent and type columns needed below.
                    baseFilter.SelectField = new List<string>() { nameof(T_FM_DEPARTMENT.ID), nameof(T_FM_DEPARTMENT.PARENT_ID), nameof(T_FM_DEPARTMENT.NAME), nameof(T_FM_DEPARTMENT.Nav_Parent), nameof(T_FM_DEPARTMENT.DEPARTMENT_TYPE) };

                    //单位信息
                    List<T_FM_DEPARTMENT> departmentInfos = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false && t.ENABLE_STATUS == 0
                    , baseFilter).ToList();
                    //公司单位
                    List<Guid> companyIds = departmentInfos.Where(t => t.DEPARTMENT_TYPE == 3).Select(m => m.ID).ToList();

                    // The null check comes first, so the Key.Value reads in the grouping below
                    // cannot fail.
                    List<T_BI_NOTIFICATION_TASK_NEW> departTask = taskList.Where(t => t.DEPT_DEPARTMENT_ID != null && !companyIds.Contains(t.DEPT_DEPARTMENT_ID.Value)).ToList();
                    if (departTask.Any())
                    {
                        // There is one group per distinct department, and each group holds only
                        // that department's tasks, so the per-status counts below are counted
                        // within the group.
                        List<IGrouping<Guid?, T_BI_NOTIFICATION_TASK_NEW>> taskGroup = departTask.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                        taskGroup.ForEach(t =>
                        {
                            T_BI_SYSTEM_RUN_SUMMARY workShopSummary = new T_BI_SYSTEM_RUN_SUMMARY();
                            workShopSummary.DEPARTMENT_ID = t.Key.Value;
                            workShopSummary.ORG_ID = filter.OrgId;
                            // A task whose department is disabled or deleted is still counted, but
                            // its DEPARTMENT_NAME stays null because that department was not
                            // loaded.
                            T_FM_DEPARTMENT depart = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                            workShopSummary.DEPARTMENT_NAME = depart?.NAME;
                            // Every department row is tagged Month and typed as a department,
                            // whatever span the request covered.
                            workShopSummary.TYPE = BIEnums.FilterTimeType.Month;
                            //总数
                            workShopSummary.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                            //完成数
                            workShopSummary.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                            //超时完成
                            workShopSummary.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                            //超时未完成
                            workShopSummary.UNFINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                            workShopSummary.DEPARTMENT_TYPE = FMDepartmentType.部门;
                            // FINISH_RATE counts both on-time and late completions, while
                            // NORMAL_FINISH_RATE counts on-time only. Both are rounded to whole
                            // percent. For example, with 6 tasks, 4 with status 1 and 1 with
                            // status 2, the rates are 83.33 and 66.67, which give "83" and "67". A
                            // zero total yields "0" instead of dividing by zero.
                            double rates = workShopSummary.TOTAL_QTY == 0 ? 0d : (double)(workShopSummary.FINISH_QTY + workShopSummary.OVER_FINISH_QTY) / workShopSummary.TOTAL_QTY * 100;
                            workShopSummary.FINISH_RATE = rates.ToString("0");
                            double nrates = workShopSummary.TOTAL_QTY == 0 ? 0d : (double)(workShopSummary.FINISH_QTY) / workShopSummary.TOTAL_QTY * 100;
                            workShopSummary.NORMAL_FINISH_RATE = nrates.ToString("0");
                            departSummary.Add(workShopSummary);
                        });
                        // departData is set only when at least one task survived the department
                        // filter.
                        res.departData = departSummary;
                    }

                    // Module rows are built from departTask, not taskList, so the same company and
                    // no-department exclusions apply. Tasks without a module name are then also
                    // dropped.
                    List<T_BI_NOTIFICATION_TASK_NEW> mouldTask = departTask.Where(t => t.MOUDLE_NAME != null).ToList();
                    if (mouldTask.Any())
                    {
                        // Module names are grouped by exact string equality, so names that differ
                        // only in case or spacing form separate rows.
                        List<IGrouping<string, T_BI_NOTIFICATION_TASK_NEW>> moduleTaskGroup = mouldTask.GroupBy(t => t.MOUDLE_NAME).ToList();
                        moduleTaskGroup.ForEach(t =>
                        {
                            // Module rows carry no department; they total across all non-company
                            // departments.
                            T_BI_MOULD_RUN_SUMMARY mouldRunSummary = new T_BI_MOULD_RUN_SUMMARY();
                            mouldRunSummary.MOUDLE_NAME = t.Key;
                            mouldRunSummary.ORG_ID = filter.OrgId;
                            mouldRunSummary.TYPE = BIEnums.FilterTimeType.Month;
                            //总数
                            mouldRunSummary.TOTAL_QTY = t.Where(m => m.MOUDLE_NAME == t.Key).Count();
                            //完成数
                            mouldRunSummary.FINISH_QTY = t.Where(m => m.MOUDLE_NAME == t.Key && m.NOTICE_STATUS == 1).Count();
                            //超时完成
                            mouldRunSummary.OVER_FINISH_QTY = t.Where(m => m.MOUDLE_NAME == t.Key && m.NOTICE_STATUS == 2).Count();
                            //超时未完成    
                            mouldRunSummary.UNFINISH_QTY = mouldRunSummary.TOTAL_QTY - mouldRunSummary.FINISH_QTY - mouldRunSummary.OVER_FINISH_QTY;
                            // Here UNFINISH_QTY is the total minus statuses 1 and 2, so any other
                            // status counts as unfinished. For example, 10 tasks with 6 finished
                            // and 2 late gives 2. The department rows, by contrast, count only
                            // status 0. The rates follow the same rounding as the department rows.
                            double rates = mouldRunSummary.TOTAL_QTY == 0 ? 0d : (double)(mouldRunSummary.FINISH_QTY + mouldRunSummary.OVER_FINISH_QTY) / mouldRunSummary.TOTAL_QTY * 100;
                            mouldRunSummary.FINISH_RATE = rates.ToString("0");
                            double nrates = mouldRunSummary.TOTAL_QTY == 0 ? 0d : (double)(mouldRunSummary.FINISH_QTY) / mouldRunSummary.TOTAL_QTY * 100;
                            mouldRunSummary.NORMAL_FINISH_RATE = nrates.ToString("0");
                            mouldSummary.Add(mouldRunSummary);
                        });
                        // mouldData is set only when at least one department task had a module
                        // name.
                        res.mouldData = mouldSummary;
                    }
                }
                return res;
            });
        }


        #endregion
    }
}
