/*
 * Saves a T_OG_RELATED_ESTIMATE with its detail rows, and builds an unsaved template estimate
 * holding one detail per non-deleted estimate item. Get fills each template detail's Nav_Item.
 * FullUpdate clears that reference again, so details are written with ITEM_ID as their link.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using System.Net.Http;
using NORNEZA.MS.Domain.Entities.OG;

namespace NORNEZA.SC.WebApi.Controllers.Api.OG
{
    [Route("api/OG/OGRelatedEstimate")]
    public class OGRelatedEstimateController: AuthorizeApiController<T_OG_RELATED_ESTIMATE>
    {
        #region 扩展函数
        [Route("FullUpdate"), HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody] T_OG_RELATED_ESTIMATE entity)
        {
            return SafeExecute(() =>
            {
                // The details are taken off the entity, so the root update and the detail batch
                // run as separate calls.
                var list_Details = entity.Nav_Details;

                entity.Nav_Details = null;
                if (list_Details != null)
                {
                    foreach (var item in list_Details)
                    {
                        // The Nav_Item reference, as filled by Get below, is dropped from each
                        // detail before saving.
                        item.Nav_Item = null;
                    }
                }

                UnifiedCommit(() =>
                {
                    this.UpdateEntityNoCommit(entity);
                    // A null or empty detail list leaves only the root update.
                    if (list_Details != null && list_Details.Any())
                    {
                        this.BantchSaveEntityNoCommit(list_Details);
                    }

                });


                return true;
            });
        }

        /// <summary>
        /// 获取单个完整实体（主键）
        /// </summary>
        /// <param name="filter">筛选参数</param>
        /// <returns></returns>

        [Route("FullGet"), HttpPost]
        public JsonActionResult<T_OG_RELATED_ESTIMATE> Get([FromBody] KeywordFilter filter)
        {
            // With any filter rule, the result comes from WitEntity; only a rule-free filter
            // reaches the template below.
            if (filter.FilterGroup.Rules.Count > 0)
            {
                return WitEntity(null, filter);
            }
            return SafeExecute(() =>
            {
                var ret = new T_OG_RELATED_ESTIMATE();
                // Fresh IDs are generated and nothing is written here, so the returned estimate
                // exists only in the response.
                ret.ID = Guid.NewGuid();
                ret.ORG_ID = filter.GetOrgId();
                ret.Nav_Details = new List<T_OG_RELATED_ESTIMATE_DETAIL>();

                // Items are read with a BaseFilter built from the filter's org id, excluding
                // deleted ones and sorted by NAME ascending, so detail order follows item names.
                var par = new BaseFilter(filter.GetOrgId());
                par.Sort = "NAME";
                par.Order = NORNEZA.Infrastructure.Core.DbOrder.ASC;
                var dbData = GetEntities<T_OG_RELATED_ESTIMATE_ITEM>(t => t.IS_DELETED == false,par);
                
                // NUM numbers the details from 1 in that order: items named A, B and C give NUM 1,
                // 2 and 3.
                int count = 1;
                dbData.ForEach(it => {

                    ret.Nav_Details.Add(new T_OG_RELATED_ESTIMATE_DETAIL()
                    {
                        ID = Guid.NewGuid(),
                        ESTIMATE_ID=ret.ID,
                        ITEM_ID=it.ID,
                        ORG_ID=filter.GetOrgId(),
                        Nav_Item=it,
                        NUM= count
                    });
                    count += 1;
                        });

                return ret;
            });
        }
        #endregion
    }
}
