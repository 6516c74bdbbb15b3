/*
 * Serves HTTP endpoints for the dropdown fill-map rows (T_PF_EDIT_COLUMN_FILL_MAP) that belong to
 * an edit column. Reads go straight to the base helpers. An update first copies the page link from
 * the owning column and then records a form configuration version of the EditColumnFillMap kind.
 * Deletes record that version, then remove the detail rows of each fill map before the fill maps
 * themselves.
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
    /// 子表项-下拉数据值
    /// </summary>
    [Route("api/PF/EditColumnFillMap")]
    [RootOrg]
    public class EditColumnFillMapController : AuthorizeApiController<T_PF_EDIT_COLUMN_FILL_MAP>
    { 
        #region Action

        /// <summary>
        /// 查询
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILL_MAP>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILL_MAP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Unlike EditColumnController, the ordered list here comes from WitOrderEntities with
            // no rewriting of ENUM values.
            return WitOrderEntities(null, filter);
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILL_MAP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILL_MAP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 修改
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_EDIT_COLUMN_FILL_MAP entity)
        {
            return SafeExecute(() =>
            {
                // Looks up the owning column by EDIT_COLUMN_ID through GetEntityByRedis, using the
                // entity's ORG_ID or Guid.Empty when that is null.
                string id = entity.EDIT_COLUMN_ID.ToString();
                T_PF_EDIT_COLUMN column = GetEntityByRedis<T_PF_EDIT_COLUMN>(id, entity.ORG_ID ?? Guid.Empty);
                // Copies the column's PAGE_EDIT_ID onto the fill map before saving, so the value
                // sent by the client is overwritten and both rows point at the same page edit.
                entity.PAGE_EDIT_ID = column.PAGE_EDIT_ID;
                UpdateEntity(entity);
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is keyed by the fill map's own ID and recorded only after
                // UpdateEntity returns.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMap, entity.ID.ToString());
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
                // Versioning uses the raw id text before parsing, so a malformed id is versioned
                // first and then fails in new Guid(id).
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMap, id);
                List<Guid> ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        private void DoDelete(List<Guid> ids)
        {
            // Detail rows are matched by their EDIT_COLUMN_FILL_MAP_ID and removed before the fill
            // maps. The owning edit column and its filters are left in place.
            this.DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP_D>(t => ids.Contains(t.EDIT_COLUMN_FILL_MAP_ID));
            this.DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP>(t => ids.Contains(t.ID));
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
                // The whole comma-separated text is versioned as one id, even when it is empty.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.EditColumnFillMap, ids);
                // RemoveEmptyEntries turns "a,,b" into two Guids. A null or empty ids yields null,
                // so DoDelete is skipped and true is still returned.
                List<Guid> id = string.IsNullOrEmpty(ids) == true ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (id != null && id.Count > 0) DoDelete(id);
                return true;
            });
        }
        /// <summary>
        /// 查询单个
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_EDIT_COLUMN_FILL_MAP> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion Action
    }
}
