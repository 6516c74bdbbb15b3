/*
 * Serves HTTP endpoints for risk-area records under two route prefixes, so each action answers on
 * both paths. Every action hands its request to an inherited helper. Only OrderPagedArea builds
 * its own filter: it keeps rows whose IS_DELETED is false and, when a keyword is given, narrows
 * them to a list of IDs. The other actions pass a null predicate, adding no condition of their
 * own.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 风险区API
    /// </summary>
    [Route("api/HM/HMRiskArea")]
    [Route("api/HM/RiskArea")]
    public class RiskAreaController : AuthorizeTreeApiController<T_HM_RISK_AREA>
    {
        #region 获取列表 

        /// <summary>
        ///  <para>动态排序分页查询数据</para>
        ///  <para>post : api/HM/HMRiskArea/OrderPagedArea</para>
        /// </summary>
        [HttpPost]
        [Route("OrderPagedArea")]
        public PagedActionResult<T_HM_RISK_AREA> OrderPagedArea([FromBody] KeywordPageFilter pageFilter)
        {

            // The base condition leaves out rows flagged as deleted, and any ID filter below is
            // added on top of it.
            Expression<Func<T_HM_RISK_AREA, bool>> swhere = t => t.IS_DELETED == false;

            #region 扩展查询

            // Here the keyword is read as a comma-separated list of GUIDs rather than as search
            // text.
            if (!string.IsNullOrEmpty(pageFilter.Keyword))
            {
                List<Guid> ids = new List<Guid>();
                // A keyword with a trailing comma, such as "A,", yields an empty last item, and
                // Guid.Parse then throws a FormatException.
                var tempIds = pageFilter.Keyword.Split(",");
                foreach (var item in tempIds)
                {
                    // Any item that is not a valid GUID makes Guid.Parse throw, so one bad entry
                    // fails the whole request.
                    ids.Add(Guid.Parse(item));
                }
                // The ids list is captured by the lambda, so "A,B" gives IS_DELETED == false AND
                // ID in {A, B}. A repeated ID adds no extra matches.
                swhere = swhere.And(t => ids.Contains(t.ID));
                // The ids are the keyword: the generic paging does not match them against CODE/NAME too.
                pageFilter.Keyword = null;
            }

            #endregion

            // The combined predicate goes to the ordered paged query together with the page
            // settings from the same filter.
            return WitOrderPaged(swhere, pageFilter);
        }

        /// <summary>
        /// 获取实体列表 
        /// <para>相同序列化：POST api/HM/HMRiskArea/Entities</para>
        /// </summary> 
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_AREA>> Entities([FromBody] KeywordFilter filter)
        {
            // Null means this action adds no condition beyond what the helper and the filter
            // apply.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序实体列表  
        /// <para>相同序列化：POST api/HM/HMRiskArea/OrderEntities</para>
        /// </summary> 
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_AREA>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// <para>分页查询数据</para> 
        /// <para>相同序列化：POST api/HM/HMRiskArea/Paged</para>
        /// </summary> 
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_AREA> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// <para>动态排序分页查询数据</para>
        /// <para>相同序列化：POST api/HM/HMRiskArea/OrderPaged</para>
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_AREA> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the same ordered paged query as OrderPagedArea, minus the deleted-row and ID
            // conditions.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 增删查改


        /// <summary>
        /// 删除
        /// <para>相同序列化：GET api/HM/HMRiskArea/Delete</para>
        /// </summary>
        /// <param name="id">主键值</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is passed on as the raw string from the query.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 保存
        /// <para>相同序列化：POST api/HM/HMRiskArea/Update</para>
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_RISK_AREA entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// <para>相同序列化：POST api/HM/HMRiskArea/BatchUpdate </para>
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_AREA> entity)
        {
            // With the null-conditional, a missing body passes null Data to the helper instead of
            // throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// <para>相同序列化：GET api/HM/HMRiskArea/BatchDelete </para>
        /// </summary>
        /// <param name="ids">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed on unsplit, so the helper decides how to read the list.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单体实体
        /// <para>相同序列化：POST api/HM/HMRiskArea/Get</para>
        /// </summary> 
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_AREA> Get([FromBody] KeywordFilter filter)
        {
            // This returns one entity chosen by the keyword filter, not a list.
            return WitEntity(null, filter);
        }
        #endregion

        #region 风险领域筛选

        /// <summary>
        /// 获取风险领域加载树
        /// <para>相同序列化：POST api/HM/HMRiskArea/TreeData</para>
        /// <para>加载树形下拉框</para>
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("TreeData")]
        public JsonActionResult<IEnumerable<TreeNode<T_HM_RISK_AREA>>> TreeData([FromBody] KeywordFilter filter)
        {
            // This returns ordered tree nodes to fill the tree dropdown described in the summary.
            return WitTreeOrderEntities(null, filter);
        }
        #endregion
    }
}
