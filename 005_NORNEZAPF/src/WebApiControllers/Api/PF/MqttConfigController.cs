/*
 * Saves an MQTT configuration together with its theme rows, and reads all configurations with
 * their themes through a Redis query helper.
 */
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/PFMqttConfig")]
    public class MqttConfigController : AuthorizeApiController<T_PF_MQTT_CONFIG>
    {
        /// <summary>
        /// 保存配置（包括自动多态获取NAV所有配置信息）
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody]T_PF_MQTT_CONFIG entity)
        {
            return SafeExecute(() =>
            {
                // The theme collection is detached before the update, so the config row is written
                // without it, and the themes are saved separately by the batch call below.
                var configTheme = entity.Nav_MqttConfigTheme;
                entity.Nav_MqttConfigTheme = null;
                // Both writes use NoCommit variants inside one UnifiedCommit callback. A null or
                // empty theme list skips the batch save.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (configTheme != null && configTheme.Any())
                        BantchSaveEntityNoCommit(configTheme);
                });
                return true;
            });
        }

        /// <summary>
        /// 从redis获取
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Redis")]
        public JsonActionResult<IEnumerable<T_PF_MQTT_CONFIG>> Redis([FromBody]BaseFilter filter)
        {
            return SafeExecute<IEnumerable<T_PF_MQTT_CONFIG>>(() =>
            {
                // The always-true predicate asks for every configuration, narrowed only by the
                // filter, with Nav_MqttConfigTheme loaded on each.
                return GetEntitiesByRedis<T_PF_MQTT_CONFIG>(i => true, filter,"", "Nav_MqttConfigTheme");
            });
        }
    }
}
