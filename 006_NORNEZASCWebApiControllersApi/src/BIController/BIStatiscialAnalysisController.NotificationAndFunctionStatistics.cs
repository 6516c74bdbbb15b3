/*
 * Two POST endpoints that report on notification task records created within a requested date
 * range. Each one checks the range, loads one page of task rows and looks up each row's user to
 * fill in a department. It then returns a dynamic object holding those rows, overall counts and
 * grouped counts. The notification report groups by department and source form and adds form names
 * from a form lookup. The function report groups by module name. Both run the same checks, loading
 * and department steps, so a change to one usually has to be made in the other too.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析控制器
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 协同统计接口
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("GetNotificationStatistics")]
        public object GetNotificationStatistics(KeywordPageFilter pageFilter)
        {


            // Properties are added only when rows are found, so an empty result comes back as an
            // object with no TotalCount, counts or groupData.
            dynamic newData = new ExpandoObject();

            // Parameter1 is the start date string and Parameter2 the end date string, and both
            // must be present.
            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }

            var filter = new BaseFilter(pageFilter.OrgId);
            // This filter object is reused for the user query below with SelectField replaced, so
            // the form lookup has to run before that reassignment.
            filter.SelectField = new List<string> { "CODE", "NAME" }; //根据formCode获取表单名称
            var formInfo = this.GetEntities<T_PF_FORM>(t => true, filter);

            // The time suffixes make the range cover the whole end day. Input that cannot be
            // parsed as a date makes Convert.ToDateTime throw.
            DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");
            DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");
            //判断时间查询条件是否超过6个月
            TimeSpan timeSpan = (endTime.Subtract(startTime));
            // When start and end are the same day the span is 23:59:59, so Days is 0 and
            // NumberOfDays is 1. That means 179 calendar days is the largest range accepted. An
            // end before the start gives a negative value, passes the check and matches no rows.
            var NumberOfDays = timeSpan.Days+1; //查询的时间总天数
            if (NumberOfDays >= 180)
            {
                throw new Exception("查询时间不能超过6个月!");
            }


            // Every count below is taken over this one page only, not over all tasks in the range.
            var pageData = this.GetOrderPageEntities<T_BI_NOTIFICATION_TASK_NEW>(s => !s.IS_DELETED && s.CREATE_DATE >= startTime && s.CREATE_DATE <= endTime, pageFilter);
            if (pageData.Data.Any()) {
                var newPageData = pageData.Data.ToList();
                List<Guid> userIds = newPageData.Select(t => t.USER_ID).Distinct().ToList();

                filter.SelectField = new List<string>() { "ID", "DEPARTMENT_ID", "Nav_Department" };
                //获取部门信息
                var userInfos =this.GetEntities<T_FM_USER>(t => userIds.Contains(t.ID) && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, filter);

                newPageData.ForEach(t =>
                {
                    var userInfo = userInfos.FirstOrDefault(m => m.ID == t.USER_ID);
                    // The department lookup runs once per task, so users with many tasks are
                    // looked up again each time.
                    T_FM_DEPARTMENT departInfo = userInfo?.DEPARTMENT_ID == null ? null : this.GetDepartmentId(userInfo.DEPARTMENT_ID.Value);
                    t.DEPARTMENT_ID = departInfo?.ID;
                    t.DEPARTMENT_NAME = departInfo == null ? "" : departInfo.NAME;
                });

                newData.newData = newPageData;

                newData.TotalCount = newPageData.Count();

                newData.doneCount = newPageData.Count(t=>t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成); //已办数

                newData.timeOverCount = newPageData.Count(t=>t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时); //超时未处理

                // Each group is keyed on department, department name and form code, so every
                // member already matches the key and each Count in effect checks only
                // NOTICE_STATUS. formName is null when the code is not in the form list.
                List<GroupbyDepartmentId> groupData = newPageData.GroupBy(t=>new { t.DEPARTMENT_ID,t.DEPARTMENT_NAME,t.SOURCE_FORMCODE}).Select(m => new GroupbyDepartmentId()
                {
                    departmentId = m.Key.DEPARTMENT_ID,
                    departmentName = m.Key.DEPARTMENT_NAME,
                    formCode = m.Key.SOURCE_FORMCODE,
                    formName= formInfo.FirstOrDefault(p => p.CODE == m.Key.SOURCE_FORMCODE)?.NAME,
                    TotalCount = m.Count(p=>p.DEPARTMENT_ID == m.Key.DEPARTMENT_ID && p.SOURCE_FORMCODE == m.Key.SOURCE_FORMCODE),
                    doneCount = m.Count(p => p.DEPARTMENT_ID == m.Key.DEPARTMENT_ID && p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 && p.SOURCE_FORMCODE == m.Key.SOURCE_FORMCODE),
                    timeOverCount = m.Count(p => p.DEPARTMENT_ID == m.Key.DEPARTMENT_ID && p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时 && p.SOURCE_FORMCODE == m.Key.SOURCE_FORMCODE)
                }).ToList();

                newData.groupData = groupData;
            }

            return newData;

        }
        /// <summary>
        /// 功能统计接口
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("GetFunctionStatistics")]
        public object GetFunctionStatistics(KeywordPageFilter pageFilter)
        {


            dynamic newData = new ExpandoObject();

            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }

            var filter = new BaseFilter(pageFilter.OrgId);
            filter.SelectField = new List<string> { "CODE", "NAME" }; //根据formCode获取表单名称
            // Same form lookup as the notification report. It must come before the filter is
            // reused for users.
            var formInfo = this.GetEntities<T_PF_FORM>(t => true, filter);

            DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");
            DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");
            //判断时间查询条件是否超过6个月
            TimeSpan timeSpan = (endTime.Subtract(startTime));
            // The same inclusive day count as above: a range longer than 179 days is rejected.
            var NumberOfDays = timeSpan.Days + 1; //查询的时间总天数
            if (NumberOfDays >= 180)
            {
                throw new Exception("查询时间不能超过6个月!");
            }


            // As in the other endpoint, the totals cover only the returned page.
            var pageData = this.GetOrderPageEntities<T_BI_NOTIFICATION_TASK_NEW>(s => !s.IS_DELETED && s.CREATE_DATE >= startTime && s.CREATE_DATE <= endTime, pageFilter);
            if (pageData.Data.Any())
            {
                var newPageData = pageData.Data.ToList();
                List<Guid> userIds = newPageData.Select(t => t.USER_ID).Distinct().ToList();

                filter.SelectField = new List<string>() { "ID", "DEPARTMENT_ID", "Nav_Department" };
                //获取部门信息
                var userInfos = this.GetEntities<T_FM_USER>(t => userIds.Contains(t.ID) && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, filter);

                newPageData.ForEach(t =>
                {
                    var userInfo = userInfos.FirstOrDefault(m => m.ID == t.USER_ID);
                    // Tasks whose user is missing or has no department keep a null department. The
                    // department values are filled in but are not used by the module grouping.
                    T_FM_DEPARTMENT departInfo = userInfo?.DEPARTMENT_ID == null ? null : this.GetDepartmentId(userInfo.DEPARTMENT_ID.Value);
                    t.DEPARTMENT_ID = departInfo?.ID;
                    t.DEPARTMENT_NAME = departInfo == null ? "" : departInfo.NAME;
                });

                newData.newData = newPageData;

                newData.TotalCount = newPageData.Count();

                newData.doneCount = newPageData.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成); //已办数

                newData.timeOverCount = newPageData.Count(t => t.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时); //超时未处理

                // Tasks with a null MOUDLE_NAME fall into one group together. totalCount is the
                // group size, and the status counts split it by the two completion statuses.
                List<GroupbyMouldName> groupData = newPageData.GroupBy(t => new { t.MOUDLE_NAME }).Select(m => new GroupbyMouldName()
                {
                    mouldName = m.Key.MOUDLE_NAME,
                    totalCount = m.Count(),
                    doneCount = m.Count(p =>p.MOUDLE_NAME == m.Key.MOUDLE_NAME  && p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成),
                    timeOverCount = m.Count(p => p.MOUDLE_NAME == m.Key.MOUDLE_NAME && p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时)
                }).ToList();

                newData.groupData = groupData;
            }

            return newData;

        }



    }
   

}
