/*
 * Serves CRUD-style endpoints for T_PF_MQTT_CONFIG rows under api/PF/MqttConfig, with every action
 * forwarding its input to an inherited generic helper of AuthorizeApiController<T_PF_MQTT_CONFIG>.
 * The four list actions differ only in whether they page and whether they call an ordering helper.
 * Writes come in as JSON bodies, and deletes come in as GET query parameters. No fields or shared
 * state exist here, so any change in behaviour has to be made in the base class or in the entity
 * type.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// MQTT配置表
    /// </summary>
    [Route("api/PF/MqttConfig")]
    public class MqttConfigController : AuthorizeApiController<T_PF_MQTT_CONFIG>
    {
        #region 接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_MQTT_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is fixed at null for this and every other read action in this
            // controller. What null selects is decided inside WitEntities.
            return WitEntities<T_PF_MQTT_CONFIG>(null, filter);
        }

        /// <summary>
        /// 获取排序的实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_MQTT_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The request shape matches Entities. Only the choice of WitOrderEntities separates
            // the two endpoints.
            return WitOrderEntities<T_PF_MQTT_CONFIG>(null, filter);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_MQTT_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries both the keyword and the paging values, and the wrapped
            // PagedActionResult is returned directly to the client.
            return WitPaged<T_PF_MQTT_CONFIG>(null, pageFilter);
        }

        /// <summary>
        /// 获取分页的排序数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_MQTT_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input is the same as Paged, while the ordering is delegated to WitOrderPaged.
            return WitOrderPaged<T_PF_MQTT_CONFIG>(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the URL query because this is an HttpGet action. No parsing or
            // checking happens before WitRealDelete receives it.
            return WitRealDelete<T_PF_MQTT_CONFIG>(id);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_MQTT_CONFIG entity)
        {
            // The body is deserialized into a full T_PF_MQTT_CONFIG and passed on whole. The bool
            // returned is whatever WitUpdate reports.
            return WitUpdate<T_PF_MQTT_CONFIG>(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_MQTT_CONFIG> entity)
        {
            // entity?.Data means an absent wrapper reaches WitBantchUpdate as null rather than
            // failing on member access in this method.
            return WitBantchUpdate<T_PF_MQTT_CONFIG>(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All identifiers travel in the single ids string. How it is split and applied is left
            // to WitRealBatchDelete.
            return WitRealBatchDelete<T_PF_MQTT_CONFIG>(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter">参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_MQTT_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            // The single-record lookup is driven by a KeywordFilter, not by a key, and it mirrors
            // the null first argument used by the list actions.
            return WitEntity<T_PF_MQTT_CONFIG>(null, filter);
        }

        #endregion
    }
}
