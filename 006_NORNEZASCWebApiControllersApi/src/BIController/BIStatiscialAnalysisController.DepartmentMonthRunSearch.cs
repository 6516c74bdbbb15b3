/*
 * Returns one department's monthly run records for the current session's organisation, ordered by
 * month, over a window of at most twelve months. Before returning, months at the end of the window
 * whose rates sum to zero take the rates of the last earlier month.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK>
    {
        [HttpPost("SearchCermlList")]
        public List<T_BI_DEPARTMENT_MONTH_RUN> SearchCermlList(KeywordFilter filter)
        {
            // Parameter1 and Parameter2 carry the start and end of the period, and Keyword carries
            // the department name matched against DEPARTMENT_NAME.
            if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }
            if (string.IsNullOrEmpty(filter.Keyword))
            {
                throw new Exception("请先选择部门");
            }
            //取得查询的时间段
            DateTime startTime = Convert.ToDateTime(filter.Parameter1);
            DateTime endTime = Convert.ToDateTime(filter.Parameter2);
            // The end date may fall at most twelve calendar months after the start, compared by
            // day only, so the time of day is ignored.
            DateTime theEndTime = startTime.AddMonths(12).Date;

            if (theEndTime < endTime.Date)
            {
                throw new Exception("查询时间不能超过12个月!");
            }
            var currentMonthRun = new List<T_BI_DEPARTMENT_MONTH_RUN>();
            var orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;

            // The start month is included and the end month is excluded.
            var detailData = GetEntities<T_BI_DEPARTMENT_MONTH_RUN>(t => !t.IS_DELETED && t.DEPARTMENT_NAME == filter.Keyword && t.MONTH >= startTime && t.MONTH < endTime,
             new BaseFilter(orgId)).OrderBy(m => m.MONTH)
             .ToList();
            if (detailData != null && detailData.Any())
            {
                foreach (var item in detailData)
                {
                    // For example, with rates 5, 3, 0, 0 in month order: at the month with 3, the
                    // later months sum to zero, so both take 3. The other months have a non-zero
                    // later sum and are left alone.
                    var totalRate = detailData.Where(t => t.MONTH > item.MONTH).Sum(m => decimal.Parse(m.FINISH_RATE));
                    if (totalRate == decimal.Zero)
                    {
                        detailData.Where(t => t.MONTH > item.MONTH).ForEach(m => m.FINISH_RATE = item.FINISH_RATE);
                    }
                    // The normal finish rate is filled in the same way, separately from
                    // FINISH_RATE.
                    var NORMALTotalRate = detailData.Where(t => t.MONTH > item.MONTH).Sum(m => decimal.Parse(m.NORMAL_FINISH_RATE));
                    if (NORMALTotalRate == decimal.Zero)
                    {
                        detailData.Where(t => t.MONTH > item.MONTH).ForEach(m => m.NORMAL_FINISH_RATE = item.NORMAL_FINISH_RATE);
                    }
                }
            }
            return detailData;
        }
    }


}
