using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 审批奖罚原因接口
    /// <para>
    /// 示例:url/api/OG/ApproveRewardPunishmentReason
    /// </para>
    /// </summary>
    [Route("api/OG/ApproveRewardPunishmentReason")]
    public class ApproveRewardPunishmentReasonController : AuthorizeApiController<T_OG_APPROVE_REWARD_PUNISHMENT_REASON>
    {
        /// <summary>
        /// 获取审批奖罚原因集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/Entities
        /// </para>
        /// </summary>
        /// <param name="filter">审批奖罚原因集合查询过滤器</param>
        /// <returns>审批奖罚原因集合</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_APPROVE_REWARD_PUNISHMENT_REASON>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter comes from the JSON body of a POST. A missing or empty body can bind as
            // null, and this action passes it to the base class unchecked.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取审批奖罚原因排序后的集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/OrderEntities
        /// </para>
        /// </summary>
        /// <param name="filter">审批奖罚原因请求排序模型</param>
        /// <returns>审批奖罚原因排序后集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_APPROVE_REWARD_PUNISHMENT_REASON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same KeywordFilter type as Entities. Only the base call differs, so
            // any ordering input has to travel inside that filter.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取审批奖罚原因分页数据集
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/Paged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">审批奖罚原因请求分页过滤器</param>
        /// <returns>审批奖罚原因分页数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_APPROVE_REWARD_PUNISHMENT_REASON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input arrives as a KeywordPageFilter in the POST body. This action does no
            // range check of its own on page values before handing them over.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取审批奖罚原因排序后的分页数据集
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/OrderPaged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">审批奖罚原因请求排序分页模型</param>
        /// <returns>审批奖罚原因排序后的分页数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_APPROVE_REWARD_PUNISHMENT_REASON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This has the same body type as Paged, so clients switch between plain and ordered
            // paging by route alone, not by payload shape.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据主键删除审批奖罚原因对象
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/Delete
        /// </para>
        /// </summary>
        /// <param name="id">待删除审批奖罚原因主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The action is bound to HTTP GET, so the key comes from the query string and can be
            // null when the parameter is left off.
            return WitRealDelete(id);
        }        

        /// <summary>
        /// 更新审批奖罚原因对象
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/Update
        /// </para>
        /// </summary>
        /// <param name="entity">待更新审批奖罚原因Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_APPROVE_REWARD_PUNISHMENT_REASON entity)
        {
            // The whole entity is bound from the JSON body and passed on as sent. Fields the
            // client omits arrive at their default values.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新审批奖罚原因对象
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/BatchUpdate
        /// </para>
        /// </summary>
        /// <param name="entity">待更新审批奖罚原因Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_APPROVE_REWARD_PUNISHMENT_REASON> entity)
        {
            // The null-conditional operator turns a missing body into a null Data argument instead
            // of a NullReferenceException here, so the base method receives null for that case.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据主键集合批量删除审批奖罚原因对象集合
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/BatchDelete
        /// </para>
        /// </summary>
        /// <param name="ids">待删除审批奖罚原因主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys travel in one query-string value on a GET request. Splitting that string
            // into separate keys is left to the base method.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取审批奖罚原因单一对象(所有关联对象的数据都会加载)
        /// <para>
        /// 示例:url/api/OG/ApproveRewardPunishmentReason/Get
        /// </para>
        /// </summary>
        /// <param name="filter">审批奖罚原因过滤器</param>
        /// <returns>审批奖罚原因对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_APPROVE_REWARD_PUNISHMENT_REASON> Get([FromBody] KeywordFilter filter)
        {
            // This uses the same KeywordFilter as Entities but returns one object rather than a
            // collection.
            return WitEntity(filter: filter);
        }
    }
}
