/*
 * Serves sync-task records under api/FM/SyncTask. The usual list, page, fetch, update and delete
 * actions hand off to inherited Wit* helpers, while three added actions carry scheduling logic.
 * Add derives NEXT_START_TIME before saving, RedisEntities returns enabled tasks whose start time
 * has passed, and UpdateSyncStatus sets the syncing flag and run times of one task field by field.
 * It refuses to mark an already syncing task as syncing again.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/SyncTask")]
    [RootOrg]
    public class SyncTaskController : AuthorizeApiController<T_FM_SYNC_TASK>
    {
        #region public methods
        //默认的方法
        /// <summary>
        /// 查询数据列表方法
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_SYNC_TASK>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities<T_FM_SYNC_TASK>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_SYNC_TASK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_SYNC_TASK>(null, filter);
        }
        /// <summary>
        /// 查询数据分页记录
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_SYNC_TASK> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged<T_FM_SYNC_TASK>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_SYNC_TASK> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            var result = WitOrderPaged<T_FM_SYNC_TASK>(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id">记录的ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新一个实体对象
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_SYNC_TASK entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BantchUpdate")]
        public JsonActionResult<bool> BantchUpdate([FromBody] List<T_FM_SYNC_TASK> entitys)
        {
            // Takes a whole list in one POST body and passes it to WitBantchUpdate. The route
            // keeps the spelling BantchUpdate, so callers must use it exactly as written.
            return WitBantchUpdate(entitys);
        }

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_SYNC_TASK> Get([FromBody]KeywordFilter filter)
        {
            //实现查询一个实体的逻辑
            return WitEntity<T_FM_SYNC_TASK>(null, filter);
        }
        #endregion

        #region expand methods
        /// <summary>
        /// 查询redis数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("RedisEntities")]
        public JsonActionResult<IEnumerable<T_FM_SYNC_TASK>> RedisEntities([FromBody] KeywordFilter filter)
        {
            // Both branches use the same condition: ENABLE_STATUS equal to the Enable value and
            // TASK_START_TIME earlier than DateTime.Now, the server's local clock at the moment of
            // the request.
            return SafeExecute((() =>
            {
                // The only thing that picks the branch is whether OrgId is set. Without it, tasks
                // are read through GetEntities; with it, they come from GetEntitiesByRedis.
                if (!filter.OrgId.HasValue)
                {
                    //根据StratTime和状态查询指定数据
                    return GetEntities<T_FM_SYNC_TASK>(i => i.ENABLE_STATUS == (int)NORNEZA.BaseData.Domain.Enum.FM.SyncTaskEnableStatus.Enable
                                 && i.TASK_START_TIME < DateTime.Now,filter);
                }                
                
                return GetEntitiesByRedis<T_FM_SYNC_TASK>(i => i.ENABLE_STATUS == (int)NORNEZA.BaseData.Domain.Enum.FM.SyncTaskEnableStatus.Enable
                                && i.TASK_START_TIME < DateTime.Now,filter);
                
            }));
        }
        /// <summary>
        /// 同步工具新数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Add")]
        public JsonActionResult<bool> Add([FromBody] T_FM_SYNC_TASK entity)
        {
            // NEXT_START_TIME is TASK_START_TIME plus PERIODIC_TIME in the unit named by
            // SYNC_UNIT, so a start of 08:00 with a period of 30 and the Minutes unit gives 08:30.
            // Any SYNC_UNIT value other than seconds, minutes or hours falls to the default arm
            // and counts as days.
            entity.NEXT_START_TIME = entity.SYNC_UNIT switch
            {
                ((int)NORNEZA.BaseData.Domain.Enum.FM.SyncTaskUnit.Seconds) => entity.TASK_START_TIME.AddSeconds(entity.PERIODIC_TIME),
                ((int)NORNEZA.BaseData.Domain.Enum.FM.SyncTaskUnit.Minutes) => entity.TASK_START_TIME.AddMinutes(entity.PERIODIC_TIME),
                ((int)NORNEZA.BaseData.Domain.Enum.FM.SyncTaskUnit.Hours) => entity.TASK_START_TIME.AddHours(entity.PERIODIC_TIME),
                _ => entity.TASK_START_TIME.AddDays(entity.PERIODIC_TIME)
            };
            // Saving goes through the same WitUpdate as Update, so Add differs from Update only in
            // the computed NEXT_START_TIME.
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("UpdateSyncStatus")]
        public JsonActionResult<bool> UpdateSyncStatus([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // filter.Keyword is the key used to load the task. When no task matches, the
                // action returns false and nothing is saved.
                T_FM_SYNC_TASK task = GetEntity<T_FM_SYNC_TASK>(filter.Keyword);
                if (task == null) return false;
                // The duplicate check runs before any field is assigned, so a refused request
                // leaves the task unchanged and UpdateEntity is never reached. For example,
                // Parameter1 "true" on a task whose IS_SYNCING is already true throws, while a
                // false value simply clears the flag.
                if (!string.IsNullOrEmpty(filter.Parameter1))
                {
                    //判断是正在同步时是否重复请求
                    if (filter.Parameter1.ToBoolean() && task.IS_SYNCING == true)
                        throw new Exception($"同步任务[{task.NAME}]已在同步中，请稍后重试");
                    task.IS_SYNCING = filter.Parameter1.ToBoolean();
                }
                // Parameters 2 to 6 each apply only when non-empty, so a caller can change a
                // single field and leave the rest as stored. Parameter3 and Parameter4 unwrap the
                // converted date with .Value, whereas Parameter2 and Parameter6 assign the
                // converted result as it is.
                if (!string.IsNullOrEmpty(filter.Parameter2)) task.CURR_TASK_START_TIME = filter.Parameter2.ToDateTime();
                if (!string.IsNullOrEmpty(filter.Parameter3)) task.TASK_END_TIME = filter.Parameter3.ToDateTime().Value;
                if (!string.IsNullOrEmpty(filter.Parameter4)) task.NEXT_START_TIME = filter.Parameter4.ToDateTime().Value;
                if (!string.IsNullOrEmpty(filter.Parameter5)) task.EXECUTE_NUM = filter.Parameter5.ToInt();
                if (!string.IsNullOrEmpty(filter.Parameter6)) task.UPDATE_SUCCES_TIME = filter.Parameter6.ToDateTime();
                return UpdateEntity(task);
            });
        }

        #endregion
    }
}
