/*
 * Exposes HTTP endpoints for reading, updating and deleting page edit panel records. The read
 * endpoints pass their filters to inherited helpers, with null as the first argument. Each write
 * endpoint resolves IPFFormService from ServiceLocator and calls CreateFormConfigVersion with
 * PFFormConfigVersionEnum.PageEdit. The delete endpoints make that call before deleting, while
 * Update makes it after saving. Both delete endpoints go through DoDelete, which detaches the edit
 * columns linked to the panels and only then removes the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// Every action route below is appended to this prefix, so deletion is reached as a GET to
    /// api/PF/PageEditPanel/Delete?id=....
    /// </summary>
    [Route("api/PF/PageEditPanel")]
    [RootOrg]
    public class PageEditPanelController : NORNEZA.Utility.AuthorizeApiController<T_PF_PAGE_EDIT_PANEL>
    {
        /// <summary>
        ///  获取实体集合。
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_EDIT_PANEL>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        ///  获取实体集合。
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_EDIT_PANEL>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        ///  获取实体集合。
        /// </summary>
        /// <param name="pageFilter">The filter.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_EDIT_PANEL> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        ///  获取实体集合。
        /// </summary>
        /// <param name="pageFilter">The filter.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_EDIT_PANEL> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        ///  根据ID删除实体。
        /// </summary>
        /// <param name="id">要删除的实体的Id.</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version call receives the raw id string before it is parsed, so a malformed
                // id still reaches this call before the Guid constructor below throws.
                formService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEdit, id);
                List<Guid> ids = new List<Guid>();
                // new Guid throws a FormatException for text that is not a valid GUID, and
                // DoDelete is then never reached.
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        private void DoDelete(List<Guid> ids)
        {
            // Columns with no panel link are mapped to Guid.Empty, so they match only if ids
            // itself contains Guid.Empty.
            List<T_PF_EDIT_COLUMN> editColumns = GetEntities<T_PF_EDIT_COLUMN>(t => ids.Contains(t.PAGE_EDIT_PANEL_ID ?? Guid.Empty), new BaseFilter()).ToList();
            if (editColumns.Any())
            {
                editColumns.ForEach(t =>
                {
                    // Clearing the default flag and the panel link keeps the columns as records
                    // while removing their reference to a panel that is about to be deleted.
                    t.IS_DEFAULT = false;
                    t.PAGE_EDIT_PANEL_ID = null;
                });
            }
            // The batch update is skipped when no column referenced any of the panels.
            if (editColumns.Any())
                BantchUpdateEntity(editColumns);
            // Panels are deleted only after their columns have been detached by the update above.
            DeleteEntity<T_PF_PAGE_EDIT_PANEL>(t => ids.Contains(t.ID));
        }
        /// <summary>
        ///  根据ID更新实体。
        /// </summary>
        /// <param name="entity">要更新的实体.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PAGE_EDIT_PANEL entity)
        {
            return SafeExecute(() =>
            {
                // The entity is saved before the version call here, whereas the delete endpoints
                // make the version call first.
                UpdateEntity(entity);
                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                formService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEdit, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        ///  批量删除实体。
        /// </summary>
        /// <param name="ids">要删除的实体的Id.</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var formService = ServiceLocator.Instance.GetService<IPFFormService>();
                // The whole comma-separated string is passed to the version call unsplit, before
                // any parsing.
                formService.CreateFormConfigVersion(PFFormConfigVersionEnum.PageEdit, ids);
                // For an input such as "a,,b", the empty middle entry is dropped and two Guids are
                // built. A null or empty string yields null, so nothing is deleted, although the
                // version call above has already run.
                var guids = string.IsNullOrEmpty(ids) ? null : ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (guids != null && guids.Count > 0) DoDelete(guids);
                return true;
            });
        }

        /// <summary>
        ///  获取实体相关信息。
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PAGE_EDIT_PANEL> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
