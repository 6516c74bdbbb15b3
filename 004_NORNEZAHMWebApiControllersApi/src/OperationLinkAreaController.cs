/*
 * Serves T_HM_OPERATION_LINK_AREA records at api/HM/OperationLinkArea by delegating every action
 * to an inherited AuthorizeApiController helper whose name starts with Wit. Queries read a
 * KeywordFilter or KeywordPageFilter from the request body and call the helper with null first;
 * updates take the entity or a BatchUpdateModel wrapper from the body. Deletion uses GET with the
 * id or ids in the query string. No fields are declared, so nothing is shared between actions in
 * this class.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业内容控制区域表(T_HM_OPERATION_LINK_AREA)表服务接口
    /// </summary>
    [Route("api/HM/OperationLinkArea")]
    public class OperationLinkAreaController : AuthorizeApiController<T_HM_OPERATION_LINK_AREA>
    {
        #region 查询
        /// <summary>
        /// 获取T_HM_OPERATION_LINK_AREA列表（通过前端指定过滤条件）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_AREA>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null plus the caller's filter straight through; the result from WitEntities
            // is returned without change.
            var result = WitEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_AREA列表(排序)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK_AREA>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities, so sorting behaviour is
            // controlled there, not here.
            var result = WitOrderEntities(null, filter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_AREA列表(分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_LINK_AREA> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses the page-aware KeywordPageFilter and the PagedActionResult return type, unlike
            // the two list routes above.
            var result = WitPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 获取指定条件的T_HM_OPERATION_LINK_AREA列表(排序、分页)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_LINK_AREA> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical input and output to Paged; the sole change is the helper, WitOrderPaged.
            var result = WitOrderPaged(null, pageFilter);

            return result;
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_LINK_AREA> Get([FromBody] KeywordFilter filter)
        {
            // Accepts the same KeywordFilter as Entities yet yields one T_HM_OPERATION_LINK_AREA;
            // the selection and the no-match result come from WitEntity.
            var result = WitEntity(null, filter);

            return result;
        }
        #endregion

        #region 新增、编辑、删除
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Route("Delete"), HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            // With a GET route and no template placeholder, id is read from the query string, for
            // example Delete?id=value.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("Update"), HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_LINK_AREA entity)
        {
            // The JSON body becomes the entity passed to WitUpdate; no validation happens in this
            // action.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("BatchUpdate"), HttpPost]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_LINK_AREA> entity)
        {
            // Unwraps Data from the batch model; the null-conditional means a null body reaches
            // WitBantchUpdate as null instead of raising an exception here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除多条记录
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [Route("BatchDelete"), HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids string goes to WitRealBatchDelete, which decides how it is parsed into
            // individual keys.
            return WitRealBatchDelete(ids);
        }
        #endregion
    }
}
