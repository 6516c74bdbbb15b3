/*
 * Serves create, read, update and delete endpoints for parameter schemes. The read endpoints pass
 * null as the extra predicate to the inherited query helpers, so only the posted filter narrows
 * the result. Each write endpoint pairs its data change with
 * IPFFormService.CreateFormConfigVersion, passing the PARAM kind and the affected key text. Update
 * and FullUpdate create the version after the write, while Delete and BatchDelete create it before
 * any row is removed. Both delete endpoints funnel into DoDelete.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;


namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 【管理】查询方案
    /// </summary>
    [Route("api/PF/ParamScheme")]
    public class ParamSchemeController : AuthorizeApiController<T_PF_PARAM_SCHEME>
    {
        #region 基本查询
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PARAM_SCHEME>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 有排序的查询
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PARAM_SCHEME>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据分页列表
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PARAM_SCHEME> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 有排序的分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询条件</param>
        /// <returns>返回数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PARAM_SCHEME> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>返回更新的记录数, input : {entity}</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PARAM_SCHEME entity)
        {
            return SafeExecute(() =>
            {
                UpdateEntity(entity);
                var formConfigService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is keyed by the updated entity's ID text and is created only after
                // UpdateEntity returns.
                formConfigService.CreateFormConfigVersion(PFFormConfigVersionEnum.PARAM, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">主键</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var formConfigService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is created from the raw id text before any row is touched; the Guid
                // constructor below throws on text that is not a valid GUID.
                formConfigService.CreateFormConfigVersion(PFFormConfigVersionEnum.PARAM, id);
                List<Guid> ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Removes schemes by key in a set order, so no referencing row is left pointing at a
        /// removed scheme. It first sets PARAM_SCHEME_ID to null on every page table and page edit
        /// that refers to any of the ids. It then deletes the schemes' detail rows and finally the
        /// schemes themselves.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            // A null PARAM_SCHEME_ID is compared as Guid.Empty, so unlinked rows match only if
            // Guid.Empty is among the ids.
            var pages = GetEntities<T_PF_PAGE_TABLE>(t => ids.Contains(t.PARAM_SCHEME_ID ?? Guid.Empty), new BaseFilter()).ToList();
            var edits = GetEntities<T_PF_PAGE_EDIT>(t => ids.Contains(t.PARAM_SCHEME_ID ?? Guid.Empty), new BaseFilter()).ToList();

            if (pages.Any())
            {
                pages.ForEach(t => t.PARAM_SCHEME_ID = null);
            }
            if (edits.Any())
            {
                edits.ForEach(t => t.PARAM_SCHEME_ID = null);
            }
            // Each batch update runs only when its list is non-empty, so ids with no referencing
            // rows issue no update.
            if (pages.Any()) BantchUpdateEntity(pages);
            if (edits.Any()) BantchUpdateEntity(edits);

            // Details are deleted before their parent schemes.
            DeleteEntity<T_PF_PARAM_SCHEME_DETAIL>(t => ids.Contains(t.PARAM_SCHEME_ID));
            DeleteEntity<T_PF_PARAM_SCHEME>(t => ids.Contains(t.ID));
        }

        /// <summary>
        /// 批量删除数据
        /// </summary>
        /// <param name="ids">主键，多个以逗点分隔</param>
        /// <returns>返回删除的记录数，input：{ids}</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var formConfigService = ServiceLocator.Instance.GetService<IPFFormService>();
                formConfigService.CreateFormConfigVersion(PFFormConfigVersionEnum.PARAM, ids);
                // For example, "g1,,g2" holding two GUID strings yields two Guids, because
                // RemoveEmptyEntries drops the empty piece between the commas. Every remaining
                // piece must parse as a GUID or the constructor throws. A null or empty string
                // gives a null list.
                var id_List = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                // When no ids were parsed, DoDelete is skipped, but the version on the line above
                // has already been created.
                if (id_List != null && id_List.Count > 0)
                    DoDelete(id_List);
                return true;
            });
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PARAM_SCHEME> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


        /// <summary>
        /// 全部更新
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>返回更新的记录数, input : {entity}</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_PARAM_SCHEME entity)
        {
            return SafeExecute(() =>
            {
                // The details are taken off the entity, so UpdateEntityNoCommit receives the
                // scheme without its collection. They are then saved separately as one batch.
                var details = entity.Nav_Details;
                entity.Nav_Details = null;
                // Both writes run inside the delegate handed to UnifiedCommit, and the version is
                // created only after that call returns.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (details != null)
                        BantchSaveEntityNoCommit(details);
                });
                var formConfigService = ServiceLocator.Instance.GetService<IPFFormService>();
                formConfigService.CreateFormConfigVersion(PFFormConfigVersionEnum.PARAM, entity.ID.ToString());
                return true;
            });
        }

        #endregion

    }
}
