/*
 * Pages through recharge cards that no member holds yet.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;
using System.Linq;
using System;

namespace TALDAREN.OP.WebApi.Controllers.Api
{
    /// <summary>
    /// 充值卡
    /// </summary>
    [Route("api/OP/OPRechargeCard")]
    public class RechargeCardController : AuthorizeApiController<T_OP_RECHARGE_CARD>
    {
        [HttpPost]
        [Route("OrderPagedNoSelect")]
        public PagedActionResult<T_OP_RECHARGE_CARD> OrderPagedNoSelect([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData(result =>
            {
                // Members are read for the request's organization, loading only RECHARGE_CARD_ID
                // since that is the sole field used.
                var filter = new BaseFilter(pageFilter.OrgId) { SelectField = new string[] { "RECHARGE_CARD_ID" } };
                var member = GetEntities<T_OP_MEMBER>(x => x.RECHARGE_CARD_ID != null, filter);
                // Cards whose ID appears on any member are skipped: with members holding A and B,
                // cards A, B and C page to just C.
                var r = GetOrderPageEntities<T_OP_RECHARGE_CARD>(x => !member.Select(y => y.RECHARGE_CARD_ID).Contains(x.ID), pageFilter);
                result.Data = r.Data;
                result.TotalCount = r.TotalCount;
            });
        }
    }
}
