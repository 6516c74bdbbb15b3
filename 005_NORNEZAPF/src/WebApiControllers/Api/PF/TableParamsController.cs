/*
 * Serves HTTP endpoints for listing, paging, fetching, updating and deleting T_PF_TABLE_PARAMS
 * records. Reads forward to inherited Wit* helpers with a null first argument; updates and deletes
 * run inside SafeExecute and ask IPFFormService, resolved from ServiceLocator, to create a form
 * config version tagged PFFormConfigVersionEnum.表存储参数. Both delete actions end in DoDelete, which
 * deletes rows whose ID is in a Guid list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using System;
using NORNEZA.Utility;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [RootOrg]
    [Route("api/PF/TableParams")]
    public class TableParamsController : AuthorizeApiController<T_PF_TABLE_PARAMS>
    {
        #region 查询

        /// <summary>
        /// 获取所有实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_TABLE_PARAMS>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有排序的实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_TABLE_PARAMS>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页的实体信息列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_TABLE_PARAMS> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页排序的实体信息列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_TABLE_PARAMS> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        #endregion
        
        #region 维护

        /// <summary>
        /// 更新实体信息
        /// </summary>
        /// <param name="entity">实体信息数据</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_TABLE_PARAMS entity)
        {
            return SafeExecute(() =>
            {
                // UpdateEntity runs first, so a failing update never reaches the version call.
                UpdateEntity(entity);

                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The ID goes over as a string, the same parameter the batch action fills with a
                // comma-separated list.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.表存储参数, entity.ID.ToString());
                #endregion

                return true;
            });
        }

        /// <summary>
        /// 删除实体信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // Runs before the id is parsed, so a null or malformed id still triggers a version
                // call before new Guid throws.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.表存储参数, id);
                #endregion

                var ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);

                return true;
            });
        }

        /// <summary>
        /// Passes a predicate over the given list to the inherited DeleteEntity; duplicate Guids
        /// match the same rows.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity(t =>  ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除实体信息
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // Receives the unparsed ids string, even when it is null or empty.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.表存储参数, ids);
                #endregion

                // Example: "g1,,g2" yields two Guids since empty entries are removed; null or
                // empty input gives null, and one bad entry throws before any delete.
                var idsList = string.IsNullOrEmpty(ids) ? null : ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();

                // Skips the delete for null or for input like ",," that leaves no entries; the
                // action returns true either way.
                if (idsList != null && idsList.Count > 0)
                    DoDelete(idsList);

                return true;
            });
        }

        /// <summary>
        /// 获取实体信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_PF_TABLE_PARAMS> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
    }
}
