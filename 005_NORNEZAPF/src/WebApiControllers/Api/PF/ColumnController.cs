/*
 * Serves api/PF/Column endpoints for T_PF_COLUMN rows: list, ordered list, paging, single fetch,
 * update, delete and reordering. The ordered list passes each row's ENUM field through
 * DataHelper.EnumToString before returning it. Updates and deletes record a CT_PF_COLUMN form
 * config version through IPFFormService. Both delete endpoints parse their ids into Guids and send
 * them to DoDelete, which clears rows in other tables that reference those columns before removing
 * the columns themselves. ChangeNum swaps the NUM ordering values of two columns.
 */
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/Column")]
    [RootOrg]
    public class ColumnController : AuthorizeApiController<T_PF_COLUMN>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_COLUMN>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities<T_PF_COLUMN>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_COLUMN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var result = GetOrderEntities<T_PF_COLUMN>(null, filter);
                // Only rows with a non-empty ENUM are rewritten, and rows whose ENUM is null or
                // empty are returned as they were loaded.
                result.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach((i) =>
                {
                    i.ENUM = DataHelper.EnumToString(i.ENUM);
                });
                return result;
            });
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_COLUMN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged<T_PF_COLUMN>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_COLUMN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_PF_COLUMN>(null, pageFilter);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_COLUMN entity)
        {
            return SafeExecute(() =>
            {
                UpdateEntity(entity);

                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is recorded after the save, keyed by the saved entity's ID.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN, entity.ID.ToString());

                return true;
            });
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is recorded before the id is parsed, so a malformed id is still
                // passed to CreateFormConfigVersion before new Guid throws a FormatException.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN, id);

                List<Guid> ids = new List<Guid> { new Guid(id) };
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Deletes the filter, user custom config column, user table column and role menu
        /// permission rows whose COLUMN_ID is in ids, and then deletes the T_PF_COLUMN rows
        /// themselves. This order ensures no remaining row in those tables points at a removed
        /// column. Every caller passes at least one id.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity<T_PF_COLUMN_FILTER>(t => ids.Contains(t.COLUMN_ID));
            DeleteEntity<T_FM_USER_CUSTOM_CONFIG_H_COL>(t => ids.Contains(t.COLUMN_ID));
            DeleteEntity<T_FM_USER_C_C_TABLE_COL>(t => ids.Contains(t.COLUMN_ID));
            DeleteEntity<T_FM_ROLE_MENU_PERM_COL>(t => ids.Contains(t.COLUMN_ID));

            DeleteEntity<T_PF_COLUMN>(t => ids.Contains(t.ID));
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is keyed by the raw ids string and is recorded even when no id gets
                // parsed.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN, ids);

                // Every non-empty comma-separated piece must be a valid Guid, and a single bad
                // piece makes new Guid throw before DoDelete runs, so nothing is deleted.
                List<Guid> arrids = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (arrids != null && arrids.Count > 0)
                    DoDelete(arrids);
                return true;
            });
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_COLUMN> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity<T_PF_COLUMN>(null, filter);
        }

        [HttpPost]
        [Route("ChangeNum")]
        public JsonActionResult<bool> ChangeNum([FromBody] KeywordFilter filter)
        {
            // Swaps the NUM values of the two columns whose ids arrive in Parameter1 and
            // Parameter2. For example, NUM values of 3 and 7 become 7 and 3, and passing the same
            // id twice leaves NUM unchanged.
            return SafeExecute(() =>
            {
                // Both ids are required, and a missing one raises error 020005 before any column
                // is looked up.
                if (string.IsNullOrEmpty(filter.Parameter1) || string.IsNullOrEmpty(filter.Parameter2))
                    ThrowError("020005");
                string id1 = filter.Parameter1;
                string id2 = filter.Parameter2;
                var col1 = GetEntity<T_PF_COLUMN>(id1);
                var col2 = GetEntity<T_PF_COLUMN>(id2);
                var temp = col2.NUM;
                col2.NUM = col1.NUM;
                col1.NUM = temp;
                // Both updates touch only NUM and are issued inside a single UnifiedCommit call
                // rather than as two separate saves.
                UnifiedCommit(() =>
                {
                    UpdateEntity(col1, "NUM");
                    UpdateEntity(col2, "NUM");
                });
                return true;
            });
        }
    }
}
