/*
 * Exposes HTTP endpoints under api/PF/ImgFile for T_PF_IMG_FILE records, where every action
 * forwards its argument unchanged to an inherited Wit* helper of the base controller and returns
 * that helper's result. Query and update actions take a JSON body through POST, while the two
 * delete actions take plain strings on GET.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;
namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 文件控制器
    /// </summary>
    [Route("api/PF/ImgFile")]
    public class ImgFileController : NORNEZAApiController<T_PF_IMG_FILE>
    {
        /// <summary>
        /// 查询实体列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_IMG_FILE>> Entities([FromBody]Infrastructure.Core.KeywordFilter filter)
        {
            // Null is passed as the first argument, and the posted KeywordFilter is handed on as
            // is.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 查询实体列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_IMG_FILE>> OrderEntities([FromBody]Infrastructure.Core.KeywordFilter filter)
        {
            // Same call shape as Entities, but it goes to the ordering variant of the helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_IMG_FILE> Paged([FromBody]Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the paging values, and the PagedActionResult shape comes
            // from WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页查询
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_IMG_FILE> OrderPaged([FromBody]Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Combines ordering with paging, again with null as the first argument.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="id">实体id</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id stays a raw string here, so any parsing or check for an empty id is left to
            // WitDelete.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新实体对象 
        /// </summary>
        /// <param name="entity">实体对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_IMG_FILE entity)
        {
            // The whole entity from the body is passed on, so which fields it writes is up to
            // WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">主键id列表</param>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single string rather than a list, and splitting it into keys is left to
            // WitBatchDelete.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 单一实体查询
        /// </summary>
        /// <param name="filter">过滤参数</param> 
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_IMG_FILE> Get([FromBody]Infrastructure.Core.KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but returns one T_PF_IMG_FILE instead of a
            // list.
            return WitEntity(null, filter);
        }
    }
}
