/*
 * Serves api/FM/ExtConnConfig, offering query, update and delete endpoints for external connection
 * configurations through base-controller helpers. FullUpdate also saves a configuration together
 * with its detail rows. It detaches the Nav_Details collection, stamps each detail with the
 * parent's ID, then updates the parent and saves the details inside one UnifiedCommit callback, so
 * both writes are grouped into a single commit.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/ExtConnConfig")]
    public class ExtConnConfigController : AuthorizeApiController<T_FM_EXT_CONN_CONFIG>
    {
        /// <summary>
        /// 实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_EXT_CONN_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            // As in the other read endpoints, null is passed as the first argument and only the
            // posted filter is forwarded.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_EXT_CONN_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 实体集合(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_EXT_CONN_CONFIG> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 实体集合(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_EXT_CONN_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据主键获取实体（真删除）
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体信息</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_EXT_CONN_CONFIG entity)
        {
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 根据主键获取实体（真删除）
        /// </summary>
        /// <param name="ids">实体主键（多个以_隔开）</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件获取实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_EXT_CONN_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        /// <summary>
        /// 全量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_EXT_CONN_CONFIG entity)
        {
            // Any exception raised in the lambda is left to SafeExecute to turn into the JSON
            // result; the lambda itself only ever returns true.
            return this.SafeExecute(() =>
            {
                // The details are kept in a local and removed from the entity, so
                // UpdateEntityNoCommit receives the parent without its child collection; the
                // details are written separately below.
                var Nav_Details = entity.Nav_Details;
                entity.Nav_Details = null;
                if (Nav_Details != null && Nav_Details.Any())
                {
                    // Each detail's EXT_CONN_CONFIG_ID is overwritten with entity.ID, whatever the
                    // client sent, so every saved detail points at this parent.
                    Nav_Details.ForEach(t =>
                    {
                        t.EXT_CONN_CONFIG_ID = entity.ID;
                    });
                }
                this.UnifiedCommit(() =>
                {
                    // The parent is updated first and the details are saved after it, both without
                    // committing; UnifiedCommit is what commits them. When Nav_Details is null or
                    // empty, only the parent is updated, and no code here removes detail rows that
                    // already exist.
                    this.UpdateEntityNoCommit(entity);
                    if (Nav_Details != null && Nav_Details.Any())
                        this.BantchSaveEntityNoCommit(Nav_Details);
                });

                return true;
            });

        }

    }
}
