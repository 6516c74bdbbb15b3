/*
 * Two POST endpoints on this partial controller, both run inside SafeExecute. GetFormTask checks a
 * date range taken from Parameter1 and Parameter2, then loads enabled forms, the notification-task
 * rows created in that range and the enabled users who own them. It returns a dynamic object with
 * totals, done and overdue counts, and the same counts per module. ExecuteLog reads system log
 * rows of type 80 and parses a callback kind and an id from each row's text. It then calls
 * ApproveCallBackService.CallBack and marks each parsed row 81 on success or 82 on failure.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Autofac;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Entities;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 流程节点停留时间统计

        /// <summary>
        /// 流程节点停留时间统计
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormTask")]
        public JsonActionResult<object> GetFormTask([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                //组织数据
                dynamic query = new System.Dynamic.ExpandoObject();
                // Both dates are required; if either is missing, the request stops here before any
                // query runs.
                if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
                {
                    throw new Exception("请先选择时间段");
                }
                //单据数据
                //查询时间不能超出6个月
                var formFilter = new BaseFilter(pageFilter.OrgId);
                formFilter.SelectField = new List<string> { "ID", "CODE", "NAME" };
                var formData = GetEntities<T_PF_FORM>(p => p.ENABLE_STATUS == 0, formFilter);
                // The start is widened to midnight and the end to 23:59:59, so the CREATE_DATE
                // filter covers whole days.
                DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");   //日期范围取消到秒级数据
                DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");     //日期范围取消到秒级数据
                TimeSpan date = endTime.Subtract(startTime);
                // Both end days are counted. The same day as start and end gives Days 0 and days
                // 1. An end 179 days after the start gives days 180, which is rejected.
                int days = date.Days + 1;
                if (days >= 180)
                {
                    throw new Exception("查询时间不能超过6个月!");
                }
                // pageFilter is passed as the filter here, so its settings also apply to this
                // query, not only the date condition.
                var data = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(s => s.IS_DELETED == false && s.CREATE_DATE >= startTime && s.CREATE_DATE <= endTime, pageFilter);
                var userIds = data.Select(t => t.USER_ID).Distinct().ToList();
                // This reuses formFilter, so the users are read with the same org and the same ID,
                // CODE and NAME field list.
                var userData = GetEntities<T_FM_USER>(u => userIds.Contains(u.ID) && u.ENABLE_STATUS == 0, formFilter);
                // Both branches fill the same seven properties, so the client gets one shape; an
                // empty result only zeroes them.
                if (data.Any())
                {
                    var newData = data.ToList();
                    query.formData = formData.ToList();
                    query.userData = userData.ToList();
                    query.newData = newData;
                    query.TotalCount = newData.Count();
                    // NOTICE_STATUS 1 counts as done and 2 as overdue; any other status is counted
                    // only in TotalCount.
                    query.doneCount = newData.Where(t => t.NOTICE_STATUS == 1).Count();
                    query.timeOverCount = newData.Where(t => t.NOTICE_STATUS == 2).Count();
                    //单据模块分组
                    var groupDatas = newData.GroupBy(t => t.MOUDLE_NAME).Select(m => new GroupbyMouldName {
                        mouldName = m.Key,
                        totalCount = m.Count(p => p.MOUDLE_NAME == m.Key),
                        doneCount = m.Count(p => p.MOUDLE_NAME== m.Key && p.NOTICE_STATUS == 1),
                        timeOverCount = m.Count(p => p.MOUDLE_NAME == m.Key && p.NOTICE_STATUS == 2)
                    }).ToList();
                    // groupData holds one entry per distinct MOUDLE_NAME, with that module's
                    // total, done and overdue counts.
                    query.groupData = groupDatas;
                }
                else {
                    query.formData = formData.ToList();
                    query.userData = userData.ToList();
                    query.newData = new List<T_BI_NOTIFICATION_TASK_NEW>();
                    query.TotalCount = 0;
                    query.doneCount = 0;
                    query.timeOverCount = 0;
                    var groupDatas = new List<GroupbyMouldName>();
                    query.groupData = groupDatas;
                }
                return query;
            });
        }
        #endregion



        #region 异常日志执行回调
        /// <summary>
        /// 异常日志执行回调
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("ExecuteLog")]
        public JsonActionResult<bool> ExecuteLog([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                // Type 80 marks rows whose callback has not run. Rows that are processed move to
                // 81 or 82, so a later call skips them. Rows that do not parse stay at 80.
                var data = GetEntities<T_PF_SYS_LOG>(t => t.LOG_TYPE == 80, new BaseFilter(pageFilter.OrgId));
                if (data.Any())
                {
                    foreach (var item in data)
                    {
                        // The payload follows a full-width colon. For a payload of
                        // "AbcID=7,DATA_ID(42)", the part after DATA_ID is "(42)": lth = 3 - 1 - 0
                        // = 2, so the id is "42". The kind is the text before the first "ID", here
                        // "Abc". Parsing assumes that "ID" and both parentheses are present.
                        var tempLog = item.LOG_DATA.Split("：");
                        if (tempLog.Length > 1)
                        {
                            var datalog = tempLog[1];
                            var tempLog2 = datalog.Split("DATA_ID");
                            if (tempLog2.Length > 1)
                            {
                                var data2 = tempLog2[1];
                                var lth = data2.IndexOf(")") - 1 - data2.IndexOf("(");
                                var ModuleProcInstArch2 = data2.Substring(data2.IndexOf("(") + 1, lth);                                                              
                                var approveType = tempLog2[0].Substring(0, tempLog2[0].IndexOf("ID"));
                                // The returned bool alone decides whether the row becomes 81 or
                                // 82.
                                var isSucc = ApproveCallBackService.CallBack(approveType, ModuleProcInstArch2);
                                if (isSucc)
                                {
                                    //修改成执行回调成功
                                    item.LOG_TYPE = 81;
                                    // The marker text in LOG_DATA is replaced along with the type,
                                    // so the message matches the new state.
                                    item.LOG_DATA = item.LOG_DATA.Replace("未执行回调", "已执行回调");
                                    UpdateEntity(item);
                                }
                                else
                                {
                                    item.LOG_TYPE = 82;
                                    item.LOG_DATA = item.LOG_DATA.Replace("未执行回调", "未执行回调且跑批失败");
                                    UpdateEntity(item);
                                }                                
                            }
                        }
                    }
                }
                // Returns true whatever the outcome of each row; the per-row results are kept only
                // in the updated log entries.
                return true;
            });
        }
        #endregion
    }


}
