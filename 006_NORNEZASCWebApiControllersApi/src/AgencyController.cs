/*
 * Exposes HTTP endpoints for T_OG_AGENCY by forwarding each request to a helper inherited from
 * AuthorizeTreeApiController, so no query, persistence or authorization logic is written here. The
 * class route joins each action route, so Entities answers POST api/OG/Agency/Entities. Reads and
 * saves take JSON bodies, while both deletes are GET requests reading the query string. TreeData
 * is the one action that returns nested nodes, and it depends on the tree-capable base class.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 机构控制器
    /// </summary>
    [Route("api/OG/Agency")]
    public class AgencyController : AuthorizeTreeApiController<T_OG_AGENCY>
    {
        /// <summary>
        /// 获取机构列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_AGENCY>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null here; the body filter is the only request input passed on
            // to the inherited helper.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取机构排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_AGENCY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same null first argument and body filter as Entities, handed to WitOrderEntities
            // instead.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取机构分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>   
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_AGENCY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult rather than a JsonActionResult; the KeywordPageFilter
            // body is forwarded unchanged with a null first argument.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获机构排序分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>  
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_AGENCY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical inputs to Paged, passed to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除机构
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id binds from the query string because the route has no {id} segment, e.g. GET
            // api/OG/Agency/Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新机构(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_AGENCY entity)
        {
            // Choosing between update and insert happens in the inherited helper, not in this
            // action.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新机构(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_AGENCY> entity)
        {
            // The ?. operator sends null to WitBantchUpdate when the body is missing instead of
            // throwing here; otherwise only Data is forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除机构(只删除最顶层级)
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value, and any splitting into separate ids is left
            // to the helper.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取机构单条记录(记录不存在时，返回一个未保存的实体)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_AGENCY> Get([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities' inputs but yields a single T_OG_AGENCY.
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 获取机构树结构
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("TreeData")]
        public JsonActionResult<IEnumerable<TreeNode<T_OG_AGENCY>>> TreeData([FromBody] KeywordFilter filter)
        {
            // Each result element is a TreeNode wrapping a T_OG_AGENCY, built by the tree-aware
            // base helper.
            return WitTreeOrderEntities(null, filter);
        }

    }
}
