/*
 * Two endpoints of the controller. GetNotificationData checks a date range, loads enabled forms,
 * the notification tasks created in that range and the enabled users who own them, and returns
 * them in a dynamic object with totals and per-module counts. ShowCallBackLog walks system logs of
 * type 80, pulls a table name and data id out of each log's text, and runs the approval callback
 * with them. It then retypes the log as 81 on success or 82 on failure.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 亮灯通知
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpGet("GetNotificationData")]
        public dynamic GetNotificationData([FromQuery] KeywordPageFilter pageFilter)
        {
            dynamic list = new System.Dynamic.ExpandoObject();
            // Both dates are required. Parameter1 is the start day and Parameter2 the end day, as
            // date text without a time.
            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }
            BaseFilter filter = new BaseFilter(pageFilter.OrgId);
            filter.SelectField = new List<string>() { "ID", "CODE", "NAME" };
            var formdata = GetEntities<T_PF_FORM>(t => t.ENABLE_STATUS == 0, filter);
            // The times are appended so the range covers both whole days, from midnight of the
            // start day to the last second of the end day.
            DateTime startTime = Convert.ToDateTime((pageFilter.Parameter1 + " 00:00:00"));
            DateTime endTime = Convert.ToDateTime((pageFilter.Parameter2 + " 23:59:59"));
            TimeSpan span = endTime.Subtract(startTime);
            // This counts calendar days inclusively. Start on day 1 and end on day 180 gives 179
            // days plus 23:59:59, so Days is 179, plus one makes 180, and the request is rejected.
            // Ranges of up to 179 days pass.
            int monthSpan = span.Days + 1;
            if (monthSpan >= 180)
            {
                throw new Exception("查询时间不能超过6个月!");
            }
            // Tasks are filtered with pageFilter, not with filter, so the field selection set
            // above does not apply to them.
            var taskData = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(s => !s.IS_DELETED && s.CREATE_DATE >= startTime && s.CREATE_DATE <= endTime, pageFilter);
            var userIds = taskData.Select(t => t.USER_ID).Distinct().ToList();
            // Only users that own at least one task in the range are loaded, and disabled users
            // are left out.
            var userData = GetEntities <T_FM_USER>(s => userIds.Contains(s.ID) && s.ENABLE_STATUS == 0, filter);
            if (taskData.Any())
            {
                var taskList = taskData.ToList();
                list.formData = formdata.ToList();
                list.userData = userData.ToList();
                list.newData = taskList;
                list.TotalCount = taskList.Count();
                // Status 1 is counted as done and status 2 as overdue. Other statuses count only
                // toward the total.
                list.doneCount = taskList.Where(t => t.NOTICE_STATUS == 1).Count();
                list.timeOverCount = taskList.Where(t => t.NOTICE_STATUS == 2).Count();
                // Each distinct module name becomes one row, with that module's total, done and
                // overdue counts.
                List<GroupbyMouldName> groupData = taskList.GroupBy(t => t.MOUDLE_NAME).Select(m => new GroupbyMouldName { mouldName = m.Key, totalCount = m.Where(p => p.MOUDLE_NAME == m.Key).Count(), doneCount = m.Where(p => p.MOUDLE_NAME == m.Key && p.NOTICE_STATUS == 1).Count(), timeOverCount = m.Where(p => p.MOUDLE_NAME == m.Key && p.NOTICE_STATUS == 2).Count() }).ToList();
                list.groupData = groupData;
            }
            else
            {
                // With no tasks, the same keys are still set with zero counts and empty lists, so
                // the result shape stays the same.
                list.formData = formdata.ToList();
                list.userData = userData.ToList();
                list.newData = new List<T_BI_NOTIFICATION_TASK_NEW>();
                list.TotalCount = 0;
                list.doneCount = 0;
                list.timeOverCount = 0;
                list.groupData = new List<GroupbyMouldName>();
            }
            return list;
        }

        /// <summary>
        /// 回调接口记录跑批
        /// </summary>
        /// <returns></returns>
        [HttpGet("ShowCallBackLog")]
        public bool ShowCallBackLog([FromQuery] KeywordPageFilter pageFilter)
        {
            //获取回调接口异常的数据
            var callBackLogs = GetEntities<T_PF_SYS_LOG>(t => t.LOG_TYPE == 80, new BaseFilter(pageFilter.OrgId));
            if (callBackLogs.Any())
            {
                foreach (var log in callBackLogs)
                { 
                    // The log text is split on the full-width colon. Only the part after the first
                    // one is read.
                    var str = log.LOG_DATA.Split("：");
                    if (str.Length > 1)
                    {
                        var data = str[1];
                        var datas = data.Split("DATA_ID");
                        if (datas.Length > 1)
                        {
                            var refid = datas[1];
                            // The id sits between the first "(" and ")" after DATA_ID. For
                            // "(abc)", ")" is at 4 and "(" at 0, so the length is 3 and the result
                            // is "abc".
                            var index = refid.IndexOf(")") - 1 - refid.IndexOf("(");
                            var dataid = refid.Substring(refid.IndexOf("(") + 1, index);
                            // The table name is the text before the first "ID" in the part that
                            // precedes DATA_ID.
                            var tablename = datas[0].Substring(0, datas[0].IndexOf("ID"));


                            var isSuccess = ApproveCallBackService.CallBack(tablename, dataid);
                            if (isSuccess)
                            {
                                // Moving the log off type 80 keeps the next run from picking it up
                                // again, whichever way the callback went.
                                log.LOG_TYPE = 81;
                                log.LOG_DATA = log.LOG_DATA.Replace("未执行回调", "已执行回调");
                                UpdateEntity(log);
                            }
                            else
                            {
                                log.LOG_TYPE = 82;
                                log.LOG_DATA = log.LOG_DATA.Replace("未执行回调", "未执行回调且跑批失败");
                                UpdateEntity(log);
                            }
                        }
                    }
                }
            }
            // The result is true whatever happened to the individual callbacks.
            return true;
        }
    }
}
