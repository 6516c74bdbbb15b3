/*
 * Builds a per-department summary of notification task completion for a date range of under 180
 * days. GetEntities checks and parses the two date strings, then loads non-deleted notification
 * tasks created in the range and the enabled departments. It splits the tasks by which of the
 * three department ids they carry, and groups each set by that id. Each group yields one summary
 * row with counts by NOTICE_STATUS and two whole-number percentage strings. Rows come back in
 * department, shop, then class order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 系统运行统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取数据源列表.
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [Route("GetEntities")]
        [HttpPost]
        public List<T_BI_SYSTEM_RUN_SUMMARY> GetEntities(KeywordPageFilter pageFilter)
        {
            //部门类型(科室，车间，机组)
            DateTime nowDateTime = DateTime.Now;
            // Parameter1 is the start date and Parameter2 the end date; both must be non-empty.
            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间开始时间和结束时间");
            }

            // This filter is reused for the department query, where SelectField is set on it; the
            // task query builds its own fresh BaseFilter.
            BaseFilter baseFilter = new BaseFilter(pageFilter.OrgId);
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read.
            DateTime year = DateTime.Parse(pageFilter.Parameter1);
            DateTime yearEnd = DateTime.Parse(pageFilter.Parameter2);
            TimeSpan timeSpan = yearEnd.Subtract(year);
            //时间越界，只能查询近半年的数据
            if(year < DateTime.Now.AddMonths(-6))
            {
                // Only the start is checked against six months ago; the end is limited by the day
                // count below.
                throw new Exception("查询时间不能小于" + DateTime.Now.AddMonths(-6).ToString());
            }
            // The count is inclusive, so a start and end on the same day give 1; a span of 179
            // whole days gives 180 and is rejected.
            int days = timeSpan.Days + 1;
            if (days < 180)
            {
            }
            else
            {
                throw new Exception("查询时间不能超过6个月!");
            }

           // Collects the rows from all three levels into one list.
           List< T_BI_SYSTEM_RUN_SUMMARY> departSummary = new List<T_BI_SYSTEM_RUN_SUMMARY>();

            //科室
            var queryEnd = yearEnd.TimeOfDay == TimeSpan.Zero ? yearEnd.AddDays(1).AddTicks(-1) : yearEnd;
            // queryEnd is used because a date-only end such as midnight would otherwise cut off
            // that day; it is widened to the day's last tick, 23:59:59.9999999, so the whole end
            // day is included.
            var notificationsAll = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(t => t.IS_DELETED == false && t.CREATE_DATE >= year && t.CREATE_DATE <= queryEnd, new BaseFilter(pageFilter.OrgId)).ToList();
            // Limits the department load to the listed fields, which are all that the rows below
            // read.
            baseFilter.SelectField = new List<string> { "ID", "PARENT_ID", "NAME", "Nav_Parent", "DEPARTMENT_TYPE"};
            // Only departments with ENABLE_STATUS 0 are loaded; a task whose id matches none of
            // them still gets a row, with null name and parent.
            var departmentInfos = GetEntities<NORNEZA.BaseData.Domain.Entities.FM.T_FM_DEPARTMENT>(t => t.IS_DELETED == false && t.ENABLE_STATUS == 0, baseFilter).ToList();
           
            // A task that carries more than one of these ids is put in each matching list, so it
            // is counted at each of those levels.
            var departmentNotifications = notificationsAll.Where(t => t.DEPT_DEPARTMENT_ID.HasValue).ToList();
            var shopNotifications = notificationsAll.Where(t => t.SHOP_DEPARTMENT_ID.HasValue).ToList();
            var classNotifications = notificationsAll.Where(t => t.CLASS_DEPARTMENT_ID .HasValue).ToList();
            if (departmentNotifications.Any())
            {
                // Every key has a value because the list was filtered by HasValue, so Key.Value
                // does not throw.
                var groupByDepartment = departmentNotifications.GroupBy(t => t.DEPT_DEPARTMENT_ID).ToList();
                groupByDepartment.ForEach(t => {
                    var obj = new T_BI_SYSTEM_RUN_SUMMARY();
                    obj.DEPARTMENT_ID = t.Key.Value;
                    obj.ORG_ID = pageFilter.OrgId;
                    var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    obj.DEPARTMENT_NAME = department?.NAME;
                    // TYPE is set to Year whatever the length of the chosen range.
                    obj.TYPE = BIEnums.FilterTimeType.Year;
                    // The Where repeats the grouping key, so TOTAL_QTY is the size of the group.
                    obj.TOTAL_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value).Count();
                    // Status 1 counts as finished, 2 as over finished and 0 as unfinished; any
                    // other status is counted only in TOTAL_QTY.
                    obj.FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    obj.OVER_FINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    obj.UNFINISH_QTY = t.Where(m => m.DEPT_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                    obj.DEPARTMENT_TYPE = NORNEZA.BaseData.Domain.Enums.FMDepartmentType.部门;
                    // For 10 tasks with 6 at status 1 and 2 at status 2, FINISH_RATE is "80" and
                    // NORMAL_FINISH_RATE is "60"; the "0" format rounds to a whole number, and a
                    // zero total gives "0".
                    var rate = obj.TOTAL_QTY == 0 ? 0 : ((double)(obj.FINISH_QTY + obj.OVER_FINISH_QTY) / obj.TOTAL_QTY) * 100;
                    obj.FINISH_RATE = rate.ToString("0");
                    var normalRate = obj.TOTAL_QTY == 0 ? 0 : ((double)obj.FINISH_QTY / obj.TOTAL_QTY) * 100;
                    obj.NORMAL_FINISH_RATE = normalRate.ToString("0");
                    departSummary.Add(obj);
                });
            }
            //车间
            if (shopNotifications.Any())
            {
                var groupByDepartment = shopNotifications.GroupBy(t => t.SHOP_DEPARTMENT_ID).ToList();
                groupByDepartment.ForEach(t => {
                    var obj = new T_BI_SYSTEM_RUN_SUMMARY();
                    obj.DEPARTMENT_ID = t.Key.Value;
                    obj.ORG_ID = pageFilter.OrgId;
                    var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    obj.DEPARTMENT_NAME = department?.NAME;
                    // Shop rows record the parent department id; the department-level rows above
                    // leave it unset.
                    obj.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
                    obj.TYPE = BIEnums.FilterTimeType.Year;
                    obj.TOTAL_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value).Count();
                    obj.FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    obj.OVER_FINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    obj.UNFINISH_QTY = t.Where(m => m.SHOP_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                    obj.DEPARTMENT_TYPE = NORNEZA.BaseData.Domain.Enums.FMDepartmentType.车间;
                    var rate = obj.TOTAL_QTY == 0 ? 0 : ((double)(obj.FINISH_QTY + obj.OVER_FINISH_QTY) / obj.TOTAL_QTY) * 100;
                    obj.FINISH_RATE = rate.ToString("0");
                    var normalRate = obj.TOTAL_QTY == 0 ? 0 : ((double)obj.FINISH_QTY / obj.TOTAL_QTY) * 100;
                    obj.NORMAL_FINISH_RATE = normalRate.ToString("0");
                    departSummary.Add(obj);
                });
            }
            //班组
            if (classNotifications.Any())
            {
                // Class rows follow the same steps as shop rows, keyed by CLASS_DEPARTMENT_ID.
                var groupByDepartment = classNotifications.GroupBy(t => t.CLASS_DEPARTMENT_ID).ToList();
                groupByDepartment.ForEach(t => {
                    var obj = new T_BI_SYSTEM_RUN_SUMMARY();
                    obj.DEPARTMENT_ID = t.Key.Value;
                    obj.ORG_ID = pageFilter.OrgId;
                    var department = departmentInfos.FirstOrDefault(m => m.ID == t.Key.Value);
                    obj.DEPARTMENT_NAME = department?.NAME;
                    obj.PARENT_DEPARTMENT_ID = department?.PARENT_ID;
                    obj.TYPE = BIEnums.FilterTimeType.Year;
                    obj.TOTAL_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value).Count();
                    obj.FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 1).Count();
                    obj.OVER_FINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 2).Count();
                    obj.UNFINISH_QTY = t.Where(m => m.CLASS_DEPARTMENT_ID == t.Key.Value && m.NOTICE_STATUS == 0).Count();
                    obj.DEPARTMENT_TYPE = NORNEZA.BaseData.Domain.Enums.FMDepartmentType.班组;
                    var rate = obj.TOTAL_QTY == 0 ? 0 : ((double)(obj.FINISH_QTY + obj.OVER_FINISH_QTY) / obj.TOTAL_QTY) * 100;
                    obj.FINISH_RATE = rate.ToString("0");
                    var normalRate = obj.TOTAL_QTY == 0 ? 0 : ((double)obj.FINISH_QTY / obj.TOTAL_QTY) * 100;
                    obj.NORMAL_FINISH_RATE = normalRate.ToString("0");
                    departSummary.Add(obj);
                });
            }
            // The list is empty when no task in the range carries any of the three ids.
            return departSummary;
        }
    }
}
