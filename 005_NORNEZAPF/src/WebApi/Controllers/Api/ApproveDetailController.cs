using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 审批明细接口
    /// </summary>
    [Route("api/PF/ApproveDetail")]
    public class ApproveDetailController : AuthorizeApiController<T_PF_APPROVE_DETAIL>
    {
        /// <summary>
        /// 根据条件获取数据
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [Route("Entities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPROVE_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null as the first argument leaves all filtering to the keyword filter sent
            // in the body.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 根据条件获取数据 带排序
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="filter">查询条件</param>
        /// <returns></returns>
        [Route("OrderEntities")]
        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPROVE_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件获取数据（用于分页表格数据绑定）
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns></returns>
        [Route("Paged")]
        [HttpPost]
        public PagedActionResult<T_PF_APPROVE_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据条件获取数据（用于分页表格数据绑定） 带排序
        /// </summary>
        /// <remarks>
        /// 根据关键字进行模糊查询数据集合
        /// </remarks>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns></returns>
        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_PF_APPROVE_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据id删除单个对象
        /// </summary>
        /// <remarks>
        /// 根据id删除单个对象
        /// </remarks>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("Delete")]
        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // Bound to GET, so the id comes from the query string.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <remarks>
        /// 根据ID判断添加或修改数据
        /// </remarks>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update")]
        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_PF_APPROVE_DETAIL entity)
        {
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <remarks>
        ///  批量更新
        /// </remarks>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate")]
        [HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_APPROVE_DETAIL> entity)
        {
            // A missing body or missing Data passes null on to WitBantchUpdate. This action does
            // no check of its own.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据ids批量删除数据
        /// </summary>
        /// <remarks>
        /// 根据ids批量删除数据
        /// </remarks>
        /// <param name="ids"></param>
        /// <returns></returns>
        [Route("BatchDelete")]
        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive as one query-string value over GET. Splitting them is left to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件查询返回第一个对象(实体) 
        /// </summary>
        /// <remarks>
        /// 根据条件查询返回第一个对象(实体)
        /// </remarks>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_PF_APPROVE_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}
