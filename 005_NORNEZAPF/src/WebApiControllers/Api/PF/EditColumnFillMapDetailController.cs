/*
 * Serves HTTP endpoints for the detail rows (T_PF_EDIT_COLUMN_FILL_MAP_D) under a dropdown fill
 * map. These rows have no dependents handled here, so deletes go straight to DeleteEntity with no
 * cascade. Every update and delete records a form configuration version of the
 * EditColumnFillMapDetail kind. For deletes that version comes before the removal, and for updates
 * it comes after the save.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 子表项-下拉数据值-明细按钮
    /// </summary>
    [Route("api/PF/EditColumnFillMapDetail")]
    [RootOrg]
    public class EditColumnFillMapDetailController : AuthorizeApiController<T_PF_EDIT_COLUMN_FILL_MAP_D>
    {
        #region Action

        /// <summary>
        /// 查询
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILL_MAP_D>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILL_MAP_D>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Ordered list straight from WitOrderEntities, with no post-processing of the rows.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILL_MAP_D> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILL_MAP_D> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 修改
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_EDIT_COLUMN_FILL_MAP_D entity)
        {
            return SafeExecute(() =>
            {
                // Saves first, so a failing UpdateEntity leaves no version behind.
                UpdateEntity(entity);
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMapDetail, entity.ID.ToString());
                return true;
            });
        }
        /// <summary>
        /// 删除
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                // Records the version with the raw id before anything is deleted.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMapDetail, id);
                // The id string goes directly to the DeleteEntity overload that takes an id, so
                // this method does no Guid parsing of its own.
                DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP_D>(id);
                return true;
            });
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                // The full comma-separated text is versioned as one id, even when it is empty.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMapDetail, ids);
                // Empty pieces are dropped, so "x,,y" gives the two pieces "x" and "y". A null or
                // empty ids gives null, and nothing is deleted.
                string[] arrays = string.IsNullOrEmpty(ids) == true ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Rows are matched by comparing ID.ToString() with the pieces instead of parsing
                // them to Guid, so a piece is never checked as a Guid here and no FormatException
                // can arise from it.
                if (arrays != null && arrays.Length > 0) DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP_D>(t => arrays.Contains(t.ID.ToString()));
                return true;
            });
        }
        /// <summary>
        /// 查询单个
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_EDIT_COLUMN_FILL_MAP_D> Get([FromBody] KeywordFilter filter)
        {
            // Returns one detail row matched by the filter, with null as the first argument like
            // the list queries.
            return WitEntity(null, filter);
        }

        #endregion Action
    }
}
