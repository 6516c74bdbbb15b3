/*
 * Builds two statistics results for a BI analysis page from records loaded through the
 * controller's entity queries. GetLoginRecordLists loads one user's login records from midnight a
 * month ago to the end of today. It then shapes that same loaded set three ways: the newest 30 as
 * detail rows, a per-day count series with empty days filled in, and counts per FROM value.
 * LoadMouldRunSummarinfo loads task records with the caller's filter, groups them by MOUDLE_NAME
 * and computes totals, completion counts and whole-number percentage rates per group.
 */
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Net.Http;
using System.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using NORNEZA.BaseData.Domain.Entities;
using log4net;
using AutoMapper;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Net.Http.Headers;
using Microsoft.Extensions.Configuration;
using static System.Net.Mime.MediaTypeNames;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Enums.BI;
using static NORNEZA.MS.Domain.Enums.BI.BIEnums;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析页面
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取登录记录明细和图表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public object GetLoginRecordLists(KeywordFilter filter)
        {
            #region 登录记录
            List<LoginInfo> retDetailData = new List<LoginInfo>();
            dynamic retData = new System.Dynamic.ExpandoObject();


            // The window starts at 00:00:00 on the same day-of-month one month back; AddMonths
            // clamps short months, so on 31 March it starts on the last day of February.
            DateTime? startTime = DateTime.Parse(DateTime.Now.AddMonths(-1).Year.ToString() + "-" + DateTime.Now.AddMonths(-1).Month.ToString() + "-" + DateTime.Now.AddMonths(-1).Day.ToString() + " 00:00:00");
            DateTime? endTime = DateTime.Parse(DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + " 23:59:59");
            // Both .Value reads throw InvalidOperationException when the session has no org or
            // user id, so these are preconditions of the call.
            Guid? organizationId = AppContext.CurrentSession.OrgId.Value; ;
            Guid? userId = AppContext.CurrentSession.UserID.Value;
            BaseFilter quickFilter = new BaseFilter(organizationId);
            quickFilter.SelectField = new List<string> { "ID", "USER_ID", "DEPARTMENT_ID", "FROM", "VERSION", "CREATE_TIME" };

            // With a keyword, the report follows the enabled, non-deleted user whose NAME equals
            // the keyword exactly instead of the current user.
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                var retSelectUserData = this.GetEntity<T_FM_USER>(t => t.IS_DELETED == false && t.ENABLE_STATUS == 0 && t.NAME == filter.Keyword);
                userId = retSelectUserData.ID;
            }

            var for_T_BI_LOGIN_Data = this.GetEntities<T_BI_LOGIN_RECORD>(t => t.IS_DELETED == false && t.CREATE_TIME >= startTime && t.CREATE_TIME <= endTime
                                                                         && t.USER_ID == userId, quickFilter);
            // Newest first and capped at 30 rows; the chart and grouping below still use the full
            // month of records.
            var retLoginDetailInfoData = for_T_BI_LOGIN_Data.OrderByDescending(m => m.CREATE_TIME).Take(30);//登录记录明细

            if (retLoginDetailInfoData != null && retLoginDetailInfoData.Any())
            {
                foreach (var item in retLoginDetailInfoData)
                {
                    LoginInfo retLoginInfo = new LoginInfo();
                    retLoginInfo.CREATE_TIME = item?.CREATE_TIME;
                    retLoginInfo.FROM = item.FROM;
                    retLoginInfo.VERSION = item.VERSION;
                    retDetailData.Add(retLoginInfo);
                }
            }
            retData.retDetailData = retDetailData;
            #endregion

            #region 月登录量
            List<LoginInfo> retChartData = new List<LoginInfo>();//登录统计图表

            // Produces one point per calendar day from the start date through today inclusive, so
            // 15 April to 15 May yields 31 points. date stays at midnight because the start is
            // midnight and AddDays keeps the time of day.
            for (DateTime? date = startTime; date <= DateTime.Now; date = date.Value.AddDays(1))
            {
                // The inclusive 23:59:59 upper bound pairs with the midnight start to cover one
                // whole day.
                DateTime? dayEnd = DateTime.Parse($"{date.Value.Year}-{date.Value.Month}-{date.Value.Day} 23:59:59");

                //筛选当天的登录记录
                var timeGroupList = for_T_BI_LOGIN_Data.Where(t => t.CREATE_TIME >= date && t.CREATE_TIME <= dayEnd).ToList();
                // Days with no logins still get a point with QTY 0, so the chart series has no
                // gaps.
                if (timeGroupList.Any())
                {
                    var retChartItemData = new LoginInfo();
                    retChartItemData.CREATE_TIME = date;
                    retChartItemData.QTY = timeGroupList.Count();
                    retChartData.Add(retChartItemData);
                }
                else
                {
                    var retChartItemData = new LoginInfo();
                    retChartItemData.CREATE_TIME = date;
                    retChartItemData.QTY = 0;
                    retChartData.Add(retChartItemData);
                }
            }
            retData.retChartData = retChartData;
            #endregion

            #region 分组信息
            //统计分组信息
            var groupData = for_T_BI_LOGIN_Data.GroupBy(t => t.FROM).Select(m => new LoginInfo
            {
                FROM = m.Key,
                QTY = m.Where(p => p.FROM == m.Key).Count()
            }).ToList();

            retData.groupData = groupData;
            #endregion

            return retData;
        }

        /// <summary>
        /// 获取模块任务完成情况排行榜
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public object LoadMouldRunSummarinfo(KeywordFilter filter)
        {
            List<T_BI_MOULD_RUN_SUMMARY> mouldSummary = new List<T_BI_MOULD_RUN_SUMMARY>();

            // The caller's predicate and BaseFilter are passed through unchanged, so their scope
            // decides which tasks are counted.
            var mouldList = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(filter.Predicate, filter.BaseFilter).GroupBy(t => t.MOUDLE_NAME);
            foreach (var item in mouldList)
            {

                T_BI_MOULD_RUN_SUMMARY retSaveSummaryInfo = new T_BI_MOULD_RUN_SUMMARY();

                retSaveSummaryInfo.MOUDLE_NAME = item.Key;
                retSaveSummaryInfo.ORG_ID = filter.OrgId;
                // Every summary row is marked with the All time type, whatever range the filter
                // applied.
                retSaveSummaryInfo.TYPE = FilterTimeType.All;
                retSaveSummaryInfo.TOTAL_QTY = item.Where(m => m.MOUDLE_NAME == item.Key).Count();
                retSaveSummaryInfo.FINISH_QTY = item.Where(m => m.MOUDLE_NAME == item.Key && m.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成).Count();
                retSaveSummaryInfo.OVER_FINISH_QTY = item.Where(m => m.MOUDLE_NAME == item.Key && m.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时).Count();
                // Unfinished is derived as every task not in either completed status.
                retSaveSummaryInfo.UNFINISH_QTY = retSaveSummaryInfo.TOTAL_QTY - retSaveSummaryInfo.FINISH_QTY - retSaveSummaryInfo.OVER_FINISH_QTY;
                // FINISH_RATE counts on-time and late completions together; NORMAL_FINISH_RATE
                // counts only on-time ones. With 7 tasks, 4 on time and 1 late: 5/7×100 ≈ 71.43
                // gives "71", and 4/7×100 ≈ 57.14 gives "57". The zero guard keeps the result at 0
                // instead of NaN.
                double rateInfo = retSaveSummaryInfo.TOTAL_QTY == 0 ? 0 : ((double)(retSaveSummaryInfo.FINISH_QTY + retSaveSummaryInfo.OVER_FINISH_QTY) / (double)retSaveSummaryInfo.TOTAL_QTY) * 100;
                retSaveSummaryInfo.FINISH_RATE = rateInfo.ToString("0");
                double rateInfo1 = retSaveSummaryInfo.TOTAL_QTY == 0 ? 0 : ((double)(retSaveSummaryInfo.FINISH_QTY) / (double)retSaveSummaryInfo.TOTAL_QTY) * 100;
                retSaveSummaryInfo.NORMAL_FINISH_RATE = rateInfo1.ToString("0");
                mouldSummary.Add(retSaveSummaryInfo);

            }
            return mouldSummary;
        }


    }
}
