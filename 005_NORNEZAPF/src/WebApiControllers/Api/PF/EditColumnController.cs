/*
 * Serves HTTP endpoints that query, update and delete edit-column rows (T_PF_EDIT_COLUMN) through
 * the helpers of the base AuthorizeApiController. Each update and delete also calls
 * IPFFormService.CreateFormConfigVersion with the Edit kind and the affected id text, so every
 * change records a form configuration version. Deleting a column goes through DoDelete, which
 * removes the rows that refer to the column before the column itself. Both single and batch
 * deletes share that cascade.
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
    /// 子表项
    /// </summary>
    [Route("api/PF/EditColumn")]
    [RootOrg]
    public class EditColumnController : AuthorizeApiController<T_PF_EDIT_COLUMN>
    { 
        #region Action

        /// <summary>
        /// 查询
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument and hands the keyword filter unchanged to the base
            // WitEntities helper.
            return WitEntities(null, filter);
        }
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Fetches the ordered list through GetOrderEntities with the same null first
                // argument as the other queries.
                var result = GetOrderEntities<T_PF_EDIT_COLUMN>(null, filter);
                // Rows whose ENUM is non-empty get that value replaced by the result of
                // DataHelper.EnumToString. Rows with a null or empty ENUM are returned as they
                // came.
                result.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach(i => i.ENUM = DataHelper.EnumToString(i.ENUM));
                return result;
            });
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_EDIT_COLUMN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_EDIT_COLUMN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 修改
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_EDIT_COLUMN entity)
        {
            return SafeExecute(() =>
            {
                // The row is saved before the version is recorded, so if UpdateEntity throws,
                // CreateFormConfigVersion is never called.
                UpdateEntity(entity);
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.Edit, entity.ID.ToString());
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
                // The version is recorded with the raw id text before it is parsed. A malformed id
                // therefore still reaches CreateFormConfigVersion, and only afterwards fails in
                // new Guid(id) with a FormatException.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.Edit, id);
                List<Guid> ids = new List<Guid>();
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        private void DoDelete(List<Guid> ids)
        {
            // Children go first. Fill-map details are matched through their Nav_EditColumnFillMap
            // parent, so they must be deleted while those fill-map rows still exist. Then come the
            // fill maps, the filters and the two FM user column tables, and the column rows go
            // last.
            this.DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP_D>(t => ids.Contains(t.Nav_EditColumnFillMap.EDIT_COLUMN_ID));
            this.DeleteEntity<T_PF_EDIT_COLUMN_FILL_MAP>(t => ids.Contains(t.EDIT_COLUMN_ID));
            this.DeleteEntity<T_PF_EDIT_COLUMN_FILTER>(t => ids.Contains(t.EDIT_COLUMN_ID));
            this.DeleteEntity<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER_C_C_EDIT_H_COL>(t => ids.Contains(t.EDIT_COLUMN_ID));
            this.DeleteEntity<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER_C_C_EDIT_COL>(t => ids.Contains(t.EDIT_COLUMN_ID));
            this.DeleteEntity<T_PF_EDIT_COLUMN>(t => ids.Contains(t.ID));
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
                // The whole comma-separated string is passed as one id for versioning, and this
                // happens even when ids is null or empty.
                service.CreateFormConfigVersion(NORNEZA.BaseData.Domain.Enums.PFFormConfigVersionEnum.Edit, ids);
                // Empty pieces are dropped, so "a,,b" yields two Guids. A null or empty ids gives
                // null, nothing is deleted, and the call still returns true.
                List<Guid> id = string.IsNullOrEmpty(ids)==true? null: ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (id != null && id.Count > 0) DoDelete(id);
                return true;
            });
        }
        /// <summary>
        /// 查询单个
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_EDIT_COLUMN> Get([FromBody] KeywordFilter filter)
        {
            // Returns one column row matched by the filter, with the same null first argument as
            // the list queries.
            return WitEntity(null, filter);
        }

        #endregion Action
    }
}
