/*
 * Serves list-parameter configuration items (T_PF_PARAM_ITEM) and links each change to the form
 * configuration history. Reads are one-line hand-offs to base-class helpers. Update, Delete and
 * BatchDelete each resolve IPFFormService from ServiceLocator and call CreateFormConfigVersion
 * with PFFormConfigVersionEnum.ListConfig and the affected id text. Update records the version
 * after saving, while both deletes record it before the rows are removed. Both deletes share
 * DoDelete, which removes every row whose ID is in the given list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 列表参数配置接口
    /// </summary>
    [Route("api/PF/ParamItem")]
    public class ParamItemController : AuthorizeApiController<T_PF_PARAM_ITEM>
    {
        #region 查询接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PARAM_ITEM>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取实体集合（排序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PARAM_ITEM>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页集合
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PARAM_ITEM> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页集合（排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PARAM_ITEM> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_PARAM_ITEM entity)
        {
            return SafeExecute(() =>
            {
                // The save comes first, so the version created next is made after the changed row
                // is written.
                UpdateEntity<T_PF_PARAM_ITEM>(entity);

                // The form service is fetched from ServiceLocator on each call rather than taken
                // through the constructor.
                IPFFormService pfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                pfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.ListConfig, entity.ID.ToString());
                return true;
            });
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
            return SafeExecute(() =>
            {
                IPFFormService pfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is recorded before the delete, while the row still exists; the raw
                // id string is passed without parsing.
                pfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.ListConfig, id);

                List<Guid> deleteIds = new List<Guid>();
                // A string that is not a GUID makes the Guid constructor throw here, after the
                // version call above has already run.
                deleteIds.Add(new Guid(id));
                DoDelete(deleteIds);
                return true;
            });
        }

        private void DoDelete(List<Guid> ids)
        {
            // Removes all listed ids in one delete; ids with no matching row simply match nothing.
            DeleteEntity<T_PF_PARAM_ITEM>(t => ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                IPFFormService pfFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The whole comma-separated string is passed as one value, before it is split
                // below.
                pfFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.ListConfig, ids);

                // Null or empty input gives a null list and no delete, yet the call still returns
                // true. Otherwise "a,,b" parses to two Guids, and any segment that is not a GUID
                // throws before DoDelete runs.
                List<Guid> deleteIds = string.IsNullOrEmpty(ids) ? null : ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (deleteIds != null && deleteIds.Count > 0)
                    DoDelete(deleteIds);
                return true;
            });
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PARAM_ITEM> Get([FromBody]KeywordFilter filter)
        {
            // Single-row read, with the filter forwarded unchanged.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
