/*
 * Builds notification-task statistics for one enabled user, found by name or code, over a date
 * range. The single POST action checks the filter, resolves the user and loads that user's
 * non-deleted tasks whose start time falls in the range, leaving out notice types 2 and 7. It then
 * computes overall counts by status and one completion-rate row per calendar month. Everything is
 * returned as a dynamic object, which stays empty when no tasks match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Dynamic;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController;

/// <summary>
/// 事业部到岗统计分析页面
/// </summary>
public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
{
    #region 列表查询和统计接口
    /// <summary>
    /// 获取列表数据和统计数据
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [Route("GetListAndStatisticsData"), HttpPost]
    public object GetListAndStatisticsData([FromBody] KeywordPageFilter pageFilter)
    {
        dynamic data = new ExpandoObject();
        // Both range ends are required, as date text. Times are appended to them below, so each
        // end must parse as a plain date.
        if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
        {
            throw new Exception("请先选择时间段");
        }
        if (string.IsNullOrEmpty(pageFilter.Keyword))
        {
            throw new Exception("请先输入人员或工号");
        }
        // The same filter object serves both queries. Its SelectField is set to ID for the user
        // lookup and replaced before the task query.
        var filter = new BaseFilter(pageFilter.OrgId);
        filter.SelectField = new List<string> { "ID" };
        // The trimmed keyword may match either the user's name or the user's code, and only users
        // with ENABLE_STATUS 0 qualify.
        var user = GetEntity<T_FM_USER>(t => (t.NAME == pageFilter.Keyword.Trim() || t.CODE == pageFilter.Keyword.Trim()) && t.ENABLE_STATUS == 0, filter);
        if (user == null)
            throw new Exception("该人员或工号不存在或已被禁用，请核对");
        filter.SelectField = new List<string> { "CREATE_TIME", "TASK_STARTDT","NOTICE_STATUS",
            "TASK_ENDDT"
        };
        // Appending whole-day times makes both ends inclusive. For example, "2024-01-15" and
        // "2024-03-10" cover 2024-01-15 00:00:00 to 2024-03-10 23:59:59.
        var startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");
        var endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");
        List<T_BI_DEPARTMENT_MONTH_RUN> list = new List<T_BI_DEPARTMENT_MONTH_RUN>();
        var tasks = GetEntities<T_FM_NOTIFICATION_TASK>(s =>
       s.TASK_STARTDT >= startTime && s.TASK_STARTDT <= endTime
       && s.USER_ID == user.ID && !s.IS_DELETED
       && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7,
       filter);

        if (tasks.Any())
        {
            #region 统计数据
            var newData = tasks.ToList();
            data.newData = newData;//总计
            // Status 0 counts as not fed back, 1 or 4 as done, and 2 as fed back late.
            data.unfinishCount = newData.Where(s => s.NOTICE_STATUS == 0).Count();//未反馈的次数
            data.doneCount = newData.Where(s => s.NOTICE_STATUS == 1 || s.NOTICE_STATUS == 4).Count();//反馈的次数
            data.timeOverCount = newData.Where(s => s.NOTICE_STATUS == 2).Count();//超时反馈次数
            // These tasks are a subset of the status-0 count: still open, with their end date
            // already past the current time.
            data.timeOverWaitCount = newData.Where(s => s.NOTICE_STATUS == 0 && s.TASK_ENDDT < DateTime.Now).Count();//超时未反馈次数
            // The total sums statuses 0, 1, 2 and 4. It leaves out the overdue subset so those
            // tasks are not counted twice, and any other status is not counted.
            data.TotalCount = data.doneCount + data.unfinishCount + data.timeOverCount;//总的次数=反馈的次数+未反馈的次数+超时反馈次数
            #endregion
            //按月份分组 对应的数据
            for (DateTime i = startTime; i <= endTime; i = i.AddDays(1 - i.Day).AddMonths(1))
            {
                // Start of the next month minus one day gives this month's last day, for example
                // 2024-02-10 gives 2024-02-29. The time part is then changed to 23:59:59 by
                // rewriting the date's yyyy/M/d H:mm:ss text, which shows midnight as "0:00:00".
                DateTime monthEnd = Convert.ToDateTime(i.AddDays(1 - i.Day).AddMonths(1).AddDays(-1).ToString("yyyy/M/d H:mm:ss").Replace("0:00:00", "23:59:59"));
                // The first window starts at startTime itself and later ones on the 1st of each
                // month. For 2024-01-15 to 2024-03-10, i takes the values 01-15, 02-01 and 03-01.
                var dataList = tasks.Where(t => t.TASK_STARTDT >= i && t.TASK_STARTDT <= monthEnd).ToList();
                if (dataList.Any())
                {
                    T_BI_DEPARTMENT_MONTH_RUN entity = new T_BI_DEPARTMENT_MONTH_RUN();
                    entity.ORG_ID = pageFilter.OrgId;
                    entity.MONTH = i;//月份
                    entity.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";
                    var totalCount = dataList.Count();
                    var forTimeDoneCount = dataList.Where(s => s.NOTICE_STATUS == 1).Count();//按时完成次数
                    var forTimeDoneCount2 = dataList.Where(s => s.NOTICE_STATUS == 2).Count();//超时反馈次数
                    // Both rates count only statuses 1 and 2, not 4. With 10 tasks, 6 of status 1
                    // and 2 of status 2, this gives "80.0" and the on-time rate gives "60.0".
                    double FINISH_RATE = totalCount == 0 ? 0 : ((forTimeDoneCount + forTimeDoneCount2) / (double)totalCount * 100);
                    entity.FINISH_RATE = FINISH_RATE.ToString("0.0");//完成率(包含超时反馈次数)
                    double NORMAL_FINISH_RATE = totalCount == 0 ? 0 : (forTimeDoneCount / (double)totalCount * 100);
                    entity.NORMAL_FINISH_RATE = NORMAL_FINISH_RATE.ToString("0.0");//按时完成率
                    entity.TOTAL_QTY = totalCount;//通知总次数
                    list.Add(entity);
                }
                else
                {
                    // A month with no tasks still gets a row, so every month in the range appears.
                    // Its rates are formatted as "0".
                    T_BI_DEPARTMENT_MONTH_RUN entity = new T_BI_DEPARTMENT_MONTH_RUN();
                    entity.ORG_ID = pageFilter.OrgId;
                    entity.MONTH = i;//月份
                    entity.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";
                    var totalCount = 0;
                    var forTimeDoneCount = 0;
                    var forTimeDoneCount2 = 0;
                    double FINISH_RATE = totalCount == 0 ? 0 : ((forTimeDoneCount + forTimeDoneCount2) / (double)totalCount * 100);
                    entity.FINISH_RATE = FINISH_RATE.ToString("0");//完成率(包含超时反馈次数)
                    double NORMAL_FINISH_RATE = totalCount == 0 ? 0 : (forTimeDoneCount / (double)totalCount * 100);
                    entity.NORMAL_FINISH_RATE = NORMAL_FINISH_RATE.ToString("0");//按时完成率
                    entity.TOTAL_QTY = totalCount;//通知总次数
                    list.Add(entity);
                }
            }
            // The rows are built in ascending month order. groupData gives them newest first,
            // while groupDataLine keeps them in chronological order.
            data.groupData = list.OrderByDescending(t => t.MONTH).ToList();
            data.groupDataLine = list;
        }
        return data;
    }
    #endregion
}
