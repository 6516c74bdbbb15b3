/*
 * Serves a POST endpoint that returns one department's monthly run records for a chosen period of
 * at most twelve months, sorted by month. Before returning, for each month whose later months'
 * finish rates all sum to zero, it copies that month's rate onto those later months, and it does
 * the same for the normal finish rate.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{

    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

        #region 查询集合
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("GetDepartmentMonthRunEntities")]
        public JsonActionResult<List<T_BI_DEPARTMENT_MONTH_RUN>> GetEntities([FromBody] KeywordFilter filter)
        {

            return this.SafeExecute(() =>
            {
                // Parameter1 and Parameter2 hold the period start and end; Convert.ToDateTime
                // throws if either cannot be parsed.
                if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2))
                    throw new Exception("请先选择时间段");

                if (string.IsNullOrEmpty(filter.Keyword))
                    throw new Exception("请先选择部门");
                var startTime = Convert.ToDateTime(filter.Parameter1);
                var endTime = Convert.ToDateTime(filter.Parameter2);
                // A start on the 15th of a month allows an end up to the 15th twelve months later;
                // any later end date is rejected.
                var maxTime = startTime.AddMonths(12).Date;

                if (maxTime < endTime.Date)
                {
                    throw new Exception("查询时间不能超过12个月!");
                }

                var orders = new List<T_BI_DEPARTMENT_MONTH_RUN>();

                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                // The end bound is exclusive, so a record whose MONTH equals endTime is left out.
                var temp = GetEntities<T_BI_DEPARTMENT_MONTH_RUN>(t =>
                !t.IS_DELETED && t.DEPARTMENT_NAME == filter.Keyword && t.MONTH >= startTime && t.MONTH < endTime
                , filter).OrderBy(m => m.MONTH).ToList();
                if (temp != null && temp.Any())
                {
                    foreach (var item in temp)
                    {
                        // decimal.Parse throws on a null or non-numeric rate string, which ends
                        // the whole request.
                        var z1 = temp.Where(t => t.MONTH > item.MONTH).Sum(m => decimal.Parse(m.FINISH_RATE));
                        if (z1 == decimal.Zero)
                        {
                            // Because the loop runs in ascending month order, rates 80, 90, 0, 0
                            // become 80, 90, 90, 90 when the second month is reached.
                            temp.Where(t => t.MONTH > item.MONTH).ForEach(m => m.FINISH_RATE = item.FINISH_RATE);
                        }
                        // The normal finish rate is checked separately, so one rate can be filled
                        // forward while the other is not.
                        var z2 = temp.Where(t => t.MONTH > item.MONTH).Sum(m => decimal.Parse(m.NORMAL_FINISH_RATE));
                        if (z2 == decimal.Zero)
                        {
                            temp.Where(t => t.MONTH > item.MONTH).ForEach(m => m.NORMAL_FINISH_RATE = item.NORMAL_FINISH_RATE);
                        }
                    }
                }

                return temp;
            });
        }

        #endregion
    }

}
