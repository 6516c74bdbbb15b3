/*
 * Exposes api/PF/FddebackFile endpoints for T_PF_FDDEBACK_FILE records, where each of the nine
 * actions forwards its input to an inherited Wit* helper of AuthorizeApiController and returns
 * that helper's result unchanged. The controller holds no fields, so lookup, paging, persistence
 * and any checks happen in the base class. Reads and updates take JSON bodies via POST, while the
 * two deletes are GET actions that read ids from the query string. The calls are independent and
 * need no particular order.
 */
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.Entities;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using StackExchange.Redis;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 反馈表附加表
    /// </summary>
    [Route("api/PF/FddebackFile")]
    public class FddebackFileController : AuthorizeApiController<T_PF_FDDEBACK_FILE>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FDDEBACK_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null, so the KeywordFilter from the request body is the only
            // input this action supplies to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后的实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FDDEBACK_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities; only the helper differs, with WitOrderEntities
            // producing the ordered list.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FDDEBACK_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input travels inside the KeywordPageFilter body; apart from the null first
            // argument, nothing else is passed to WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序后的实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FDDEBACK_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered twin of Paged, handing identical arguments to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">实体Id</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Without [FromBody], id binds from the query on this GET, as in Delete?id=abc, and a
            // missing id arrives as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FDDEBACK_FILE entity)
        {
            // The entity is read whole from the JSON body and passed on unchanged, and the bool
            // returned is whatever WitUpdate reports.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FDDEBACK_FILE> entity)
        {
            // The ?. means a missing or null body passes null to WitBantchUpdate instead of
            // throwing a NullReferenceException here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">实体id数组</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value, and nothing here parses it, so
            // WitRealBatchDelete decides how it is split.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FDDEBACK_FILE> Get([FromBody] KeywordFilter filter)
        {
            // This is the single-entity counterpart of Entities, with the same null first argument
            // and body filter but going through WitEntity.
            return WitEntity(null, filter);
        }
    }
}
