/*
 * Serves HTTP endpoints for listing, paging, fetching, updating and deleting T_PF_TREE_COLUMN
 * records. Reads forward to inherited Wit* helpers with a null first argument, except
 * OrderEntities, which loads through GetOrderEntities and rewrites each non-empty ENUM value
 * through DataHelper.EnumToString before returning. Updates and deletes run inside SafeExecute and
 * ask IPFFormService, resolved from ServiceLocator, to create a form config version tagged
 * PFFormConfigVersionEnum.树形列设置. Both delete actions end in DoDelete, which deletes rows whose ID
 * is in a Guid list.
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
    [Route("api/PF/TreeColumn")]
    public class TreeColumnController : AuthorizeApiController<T_PF_TREE_COLUMN>
    {
        #region 查询

        /// <summary>
        /// 获取所有实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_TREE_COLUMN>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有排序的实体信息列表
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_TREE_COLUMN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var entities = GetOrderEntities<T_PF_TREE_COLUMN>(null, filter);
                // Changes ENUM in place on the returned entities; rows with a null or empty ENUM
                // keep their value, and the other list endpoints return ENUM without this
                // conversion.
                entities.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach(i => i.ENUM = DataHelper.EnumToString(i.ENUM));
                return entities;
            });
        }

        /// <summary>
        /// 获取分页的实体信息列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_TREE_COLUMN> Paged([FromBody] KeywordPageFilter pageFilter)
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
        public PagedActionResult<T_PF_TREE_COLUMN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_PF_TREE_COLUMN entity)
        {
            return SafeExecute(() =>
            {
                // The version call follows UpdateEntity, so it is skipped if the update throws.
                UpdateEntity(entity);

                #region 版本控制
                //版本控制
                IPFFormService iPFFormService = ServiceLocator.Instance.GetService<IPFFormService>();
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.树形列设置, entity.ID.ToString());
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
                // Runs before new Guid(id), so a null or malformed id still gets a version call
                // before the parse throws.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.树形列设置, id);
                #endregion

                var ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);

                return true;
            });
        }

        /// <summary>
        /// Hands the inherited DeleteEntity a predicate over the given list; repeated Guids do not
        /// widen the match.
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
                // Receives the raw comma-separated ids, unparsed and possibly null or empty.
                iPFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.树形列设置, ids);
                #endregion

                // Example: "g1,,g2" yields two Guids because empty entries are dropped; null or
                // empty input gives null, and one invalid entry throws before any row is deleted.
                var idsList = string.IsNullOrEmpty(ids) ? null : ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();

                // Skips the delete for null or for input like "," that leaves no entries; true is
                // returned in both cases.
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
        public JsonActionResult<T_PF_TREE_COLUMN> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
    }
}
