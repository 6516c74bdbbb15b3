/*
 * Reports one user's login activity over the past month. It loads login records from midnight one
 * month ago to 23:59:59 today, limited to the session's organisation and to either the session
 * user or a user found by name. From that single result it builds three outputs on a dynamic
 * object: up to 30 newest logins, a count for each day in the window, and counts grouped by login
 * source.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using AutoMapper;
using log4net.Repository.Hierarchy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Intrinsics.Arm;
using System.Security.Principal;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory.Database;
using ValueType = System.ValueType;
using NORNEZA.MS.Domain.Entities.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetLoginInfos")]
        public JsonActionResult<dynamic> GetLoginInfos([FromBody] KeywordFilter filter)
        {
            return SafeExecute((Func<dynamic>)(() =>
            {
                List<LoginInfo> retDetailData = new List<LoginInfo>();

                dynamic retData = new ExpandoObject();
                DateTime startTime = DateTime.Now.AddMonths(-1);
                // Rebuilding the date from year, month and day with 00:00:00 drops the time of
                // day, so calling at 14:20 on 15 March gives a start of 15 February 00:00:00.
                string startS = startTime.Year.ToString() + "-" + startTime.Month.ToString() + "-" + startTime.Day.ToString() + " 00:00:00";
                DateTime startRetTime = DateTime.Parse(startS);
                string endS = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + " 23:59:59";
                DateTime endTime = DateTime.Parse(endS);
                Guid orgId = AppContext.CurrentSession.OrgId.Value;

                Guid userId = AppContext.CurrentSession.UserID.Value;
                BaseFilter baseFilter = new BaseFilter(orgId);
                // Lists the columns asked for, which match the fields read from the records below.
                baseFilter.SelectField = new List<string> { "ID", "USER_ID", "DEPARTMENT_ID", "FROM", "VERSION", "CREATE_TIME" };
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // A non-empty keyword replaces the session user with the enabled, non-deleted
                    // user whose NAME equals the keyword exactly, so it is matched as a whole
                    // name, not as a partial search.
                    userId = GetEntity<T_FM_USER>(t => t.IS_DELETED == false && t.ENABLE_STATUS == (int)FMEnableStatus.Enable && t.NAME == filter.Keyword).ID;
                }
                IEnumerable<T_BI_LOGIN_RECORD> logData = GetEntities<T_BI_LOGIN_RECORD>(t => t.IS_DELETED == false && t.CREATE_TIME >= startRetTime && t.CREATE_TIME <= endTime 
                && t.USER_ID == userId, baseFilter);
                // The detail list holds at most the 30 newest records, while the chart and
                // grouping below still use every record in logData.
                IEnumerable<T_BI_LOGIN_RECORD> retLogData = logData.OrderByDescending(m => m.CREATE_TIME).Take(30);
                if (retLogData != null && retLogData.Any())
                {
                    foreach (var item in retLogData)
                    {
                        LoginInfo d = new LoginInfo();
                        d.CREATE_TIME = item?.CREATE_TIME;
                        d.FROM = item.FROM;
                        d.VERSION = item.VERSION;
                        retDetailData.Add(d);
                    }
                }
                retData.retDetailData = retDetailData;
                List<LoginInfo> retChartData = new List<LoginInfo>();
                // startRetTime is at midnight, so each thisDay is a midnight too, giving one chart
                // point per calendar day from the start date through today.
                for (DateTime thisDay = startRetTime; thisDay <= DateTime.Now; thisDay = thisDay.AddDays(1))
                {
                    string ethisDay = thisDay.Year.ToString() + "-" + thisDay.Month.ToString() + "-" + thisDay.Day.ToString() + " 23:59:59";
                    DateTime dayEnd = DateTime.Parse(ethisDay);
                    // Each day keeps only the records between that day's midnight and its
                    // 23:59:59.
                    List<T_BI_LOGIN_RECORD> dayLogin = logData.Where(t => t.CREATE_TIME >= thisDay 
                    && t.CREATE_TIME <= dayEnd).ToList();
                    // Both branches add an entry, so a day with no logins still appears with QTY 0
                    // and the chart has no gaps.
                    if (dayLogin.Any()) {
                        LoginInfo d = new LoginInfo();
                        d.CREATE_TIME = thisDay;
                        d.QTY = dayLogin.Count();
                        retChartData.Add(d);
                    }
                    else {
                        LoginInfo d = new LoginInfo();
                        d.CREATE_TIME = thisDay;
                        d.QTY = 0;
                        retChartData.Add(d);
                    }
                }
                retData.retChartData = retChartData;
                // Groups every record in the window by FROM. The inner Where matches the group key
                // again, so QTY is simply the size of each group.
                retData.groupData = logData.GroupBy(t => t.FROM).Select(m => new LoginInfo{ FROM=m.Key, QTY=m.Where(p=>p.FROM==m.Key).Count() }).ToList();
                return retData;
            }));
        }
    }
}
