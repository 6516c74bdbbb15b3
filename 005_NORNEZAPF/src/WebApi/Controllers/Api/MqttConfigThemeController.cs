/*
 * Maps routes under api/PF/MqttConfigTheme onto generic data operations for
 * T_PF_MQTT_CONFIG_THEME, with each action a one-line delegation to a helper inherited from
 * AuthorizeApiController<T_PF_MQTT_CONFIG_THEME>. Listing, ordered listing, paging, ordered paging
 * and single lookup all take filter objects from the POST body. Update and batch update post
 * entity data, while delete and batch delete read string keys from GET query parameters. The
 * controller holds nothing between requests, so every request is handled independently by the base
 * helpers.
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
    /// MQTT配置主题表
    /// </summary>
    [Route("api/PF/MqttConfigTheme")]
    public class MqttConfigThemeController : AuthorizeApiController<T_PF_MQTT_CONFIG_THEME>
    {
        #region 接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_MQTT_CONFIG_THEME>> Entities([FromBody] KeywordFilter filter)
        {
            // WitEntities receives null plus the body-bound filter, and the same argument pattern
            // recurs in every read below.
            return WitEntities<T_PF_MQTT_CONFIG_THEME>(null, filter);
        }

        /// <summary>
        /// 获取排序的实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_MQTT_CONFIG_THEME>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Swapping WitEntities for WitOrderEntities is the only difference from the plain list
            // action, so both accept identical requests.
            return WitOrderEntities<T_PF_MQTT_CONFIG_THEME>(null, filter);
        }

        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_MQTT_CONFIG_THEME> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging parameters live in KeywordPageFilter. This action only chooses WitPaged
            // and wraps nothing further around its result.
            return WitPaged<T_PF_MQTT_CONFIG_THEME>(null, pageFilter);
        }

        /// <summary>
        /// 获取分页的排序数据
        /// </summary>
        /// <param name="pageFilter">分页参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_MQTT_CONFIG_THEME> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered variant of Paged. Clients switch between the two by route alone,
            // since their request bodies are identical.
            return WitOrderPaged<T_PF_MQTT_CONFIG_THEME>(null, pageFilter);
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
            // As an HttpGet action it binds id from the query string, for example Delete?id=abc,
            // and returns the bool from WitRealDelete unchanged.
            return WitRealDelete<T_PF_MQTT_CONFIG_THEME>(id);
        }

        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_MQTT_CONFIG_THEME entity)
        {
            // The posted T_PF_MQTT_CONFIG_THEME goes to WitUpdate in full. Nothing here filters
            // which properties are taken from the client.
            return WitUpdate<T_PF_MQTT_CONFIG_THEME>(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity">实体数据</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_MQTT_CONFIG_THEME> entity)
        {
            // Only the Data member of the posted wrapper is forwarded. The ?. operator yields null
            // for a null wrapper instead of an exception at this line.
            return WitBantchUpdate<T_PF_MQTT_CONFIG_THEME>(entity?.Data);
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
            // Multiple keys share one string parameter, and their separation is handled by
            // WitRealBatchDelete rather than by model binding.
            return WitRealBatchDelete<T_PF_MQTT_CONFIG_THEME>(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter">参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_MQTT_CONFIG_THEME> Get([FromBody] KeywordFilter filter)
        {
            // This fetches one T_PF_MQTT_CONFIG_THEME matched through a KeywordFilter body, using
            // the same null leading argument as the list endpoints.
            return WitEntity<T_PF_MQTT_CONFIG_THEME>(null, filter);
        }

        #endregion
    }
}
