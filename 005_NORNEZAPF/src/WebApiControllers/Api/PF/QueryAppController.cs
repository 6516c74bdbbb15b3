/*
 * Exposes list, paged, single-record, update and delete endpoints for T_PF_QUERY_APP rows. Most of
 * them delegate to the inherited generic helpers with no extra predicate. OrderEntities differs:
 * it loads the ordered rows itself and rewrites DATA_VALUE on some of them before returning.
 * OrderPaged returns the rows as stored.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 【管理】查询条件数据源
    /// </summary>
    [Route("api/PF/QueryApp")]
    public class QueryAppController : AuthorizeApiController<T_PF_QUERY_APP>
    {
        #region 基本查询
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_QUERY_APP>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 有排序的查询
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_QUERY_APP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Only this endpoint post-processes its rows, so the plain, paged and single-record
            // queries return DATA_VALUE unconverted.
            return SafeExecute(() =>
            {
                var entities = GetOrderEntities(null, filter);
                // Only rows whose DATA_TYPE equals 3 get DATA_VALUE replaced by
                // DataHelper.EnumToString of its current value. Rows of any other type keep the
                // stored value.
                entities.Where(i => i.DATA_TYPE == 3).ForEach(i => i.DATA_VALUE = DataHelper.EnumToString(i.DATA_VALUE));
                return entities;
            });
        }

        /// <summary>
        /// 获取数据分页列表
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_QUERY_APP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 有排序的分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_QUERY_APP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>返回更新的记录数, input : {entity}</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_QUERY_APP entity)
        {
            // Update and the delete endpoints apply no extra rules and create no form
            // configuration version, unlike the scheme endpoints.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">主键</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        /// <summary>
        /// 批量删除数据
        /// </summary>
        /// <param name="ids">主键，多个以逗点分隔</param>
        /// <returns>返回删除的记录数，input：{ids}</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Parsing of the comma-separated key list is left to WitBatchDelete.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_QUERY_APP> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record by filter through WitEntity, with DATA_VALUE unconverted even
            // when DATA_TYPE is 3.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
