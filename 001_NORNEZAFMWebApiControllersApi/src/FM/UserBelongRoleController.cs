/*
 * Provides HTTP access under api/FM/UserBelongRole to T_FM_USER_BELONG_ROLE records. Every action
 * is a one-line forward to an inherited Wit* helper, and the controller holds no fields. Its
 * behaviour is therefore whatever those helpers do for this entity type.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{/// <summary>
 /// 【用户隶属角色表】的领域模型: 
 /// </summary>
    [Route("api/FM/UserBelongRole")]
    public class UserBelongRoleController : AuthorizeApiController<T_FM_USER_BELONG_ROLE>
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
        public JsonActionResult<IEnumerable<T_FM_USER_BELONG_ROLE>> Entities([FromBody]KeywordFilter filter)
        {
            // The null first argument means this controller adds no condition, so only the posted
            // filter narrows the rows.
            return WitEntities<T_FM_USER_BELONG_ROLE>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_BELONG_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_USER_BELONG_ROLE>(null, filter);
        }
        /// <summary>
        /// 查询数据分页记录
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_BELONG_ROLE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged<T_FM_USER_BELONG_ROLE>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_BELONG_ROLE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_FM_USER_BELONG_ROLE>(null, pageFilter);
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
            // Unlike the stage, unit and sync-task controllers, this one deletes through WitDelete
            // rather than WitRealDelete. Switching the helper changes how these rows are removed.
            return WitDelete(id);
        }
        /// <summary>
        /// 更新一个实体对象
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_USER_BELONG_ROLE entity)
        {
            return WitUpdate(entity);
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
            // ids is one query-string value passed whole to WitBatchDelete, the batch counterpart
            // of the WitDelete used by Delete.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// Get returns a single T_FM_USER_BELONG_ROLE chosen by the posted filter through
        /// WitEntity, rather than a list.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_BELONG_ROLE> Get([FromBody]KeywordFilter filter)
        {
            //实现查询一个实体的逻辑
            return WitEntity<T_FM_USER_BELONG_ROLE>(null, filter);
        }
        #endregion
    }
}
