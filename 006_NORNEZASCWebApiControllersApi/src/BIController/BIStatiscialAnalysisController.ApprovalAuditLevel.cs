/*
 * Counts the non-deleted crucial license job records by their AUDIT_LEVEL value and returns five
 * label/count pairs for a chart. The records are loaded once and then counted in memory. The pairs
 * always come in a fixed order: levels one to four first, then level zero.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 审批层级统计
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetApprovalAuditLevel")]
        public JsonActionResult<List<T_FM_RISK_LEVEL_PROPORTION>> GetApprovalAuditLevel([FromBody] KeywordFilter filter)
        {
            return SafeExecute<List<T_FM_RISK_LEVEL_PROPORTION>>(() =>
            {
                List<T_FM_RISK_LEVEL_PROPORTION> cl = new List<T_FM_RISK_LEVEL_PROPORTION>();
                // The flag is set on the caller's filter before it reaches GetEntities, so this
                // query runs with that setting.
                filter.IgnoreDataRule = true;
                // ToList loads the rows once, so the five counts below run over the in-memory list
                // instead of issuing five queries.
                var query = GetEntities<T_FO_CRUCIAL_LICENSE_JOB>(t => !t.IS_DELETED, filter).ToList();
                // Only levels 0–4 are counted. For levels 1, 1, 3, 7 the counts come out as 2, 0,
                // 1, 0, 0, and the 7 lands in no bucket.
                int one = query.Where(t=>t.AUDIT_LEVEL==1).Count();
                cl.Add(new T_FM_RISK_LEVEL_PROPORTION() { RISK_LEVEL = "一级审批", COUNT = one });
                int two= query.Where(t => t.AUDIT_LEVEL == 2).Count();
                cl.Add(new T_FM_RISK_LEVEL_PROPORTION() { RISK_LEVEL = "二级审批", COUNT = two });
                int three = query.Where(t => t.AUDIT_LEVEL == 3).Count();
                cl.Add(new T_FM_RISK_LEVEL_PROPORTION() { RISK_LEVEL = "三级审批", COUNT = three });
                int four = query.Where(t => t.AUDIT_LEVEL == 4).Count();
                cl.Add(new T_FM_RISK_LEVEL_PROPORTION() { RISK_LEVEL = "四级审批", COUNT = four });
                // Level zero is reported under the "no approval level" label and is added last.
                int vr = query.Where(t => t.AUDIT_LEVEL == 0).Count();
                cl.Add(new T_FM_RISK_LEVEL_PROPORTION() { RISK_LEVEL = "无审批层级", COUNT = vr });
                return cl;
            });
        }
    }
}
