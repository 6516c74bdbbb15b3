/*
 * Serves api/PF/ColumnFilter endpoints to list, page, fetch, update and delete T_PF_COLUMN_FILTER
 * rows. Reads go through the inherited helpers with no extra predicate. The ordered list runs
 * GetOrderEntities inside SafeExecute and returns its result unchanged. Update, Delete and
 * BatchDelete each record a CT_PF_COLUMN_FILTER form config version through IPFFormService, and
 * both delete paths parse their ids into Guids before handing them to DoDelete.
 */
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/ColumnFilter")]
    [RootOrg]
    public class ColumnFilterController : AuthorizeApiController<T_PF_COLUMN_FILTER>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_COLUMN_FILTER>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities<T_PF_COLUMN_FILTER>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_COLUMN_FILTER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Unlike the column list, no field is post-processed here.
                var result = GetOrderEntities<T_PF_COLUMN_FILTER>(null, filter);
                return result;
            });
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_COLUMN_FILTER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged<T_PF_COLUMN_FILTER>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_COLUMN_FILTER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_PF_COLUMN_FILTER>(null, pageFilter);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_COLUMN_FILTER entity)
        {
            return SafeExecute(() =>
            {
                UpdateEntity(entity);

                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is recorded after the save, keyed by the ID of the saved entity.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN_FILTER, entity.ID.ToString());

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
                // The version is recorded before parsing, so an id that is not a Guid still
                // reaches CreateFormConfigVersion before new Guid throws.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN_FILTER, id);

                List<Guid> ids = new List<Guid> { new Guid(id) };
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Removes only the filter rows themselves, and no other table is touched, unlike the
        /// column deletion.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity<T_PF_COLUMN_FILTER>(t => ids.Contains(t.ID));
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // Called with the raw comma-separated string, even when that string is null or
                // empty.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_COLUMN_FILTER, ids);

                // Empty pieces are skipped, so "x,,y" gives two Guids, and any piece that is not a
                // valid Guid throws before anything is deleted.
                List<Guid> arrids = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (arrids != null && arrids.Count > 0)
                    DoDelete(arrids);
                return true;
            });
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_COLUMN_FILTER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity<T_PF_COLUMN_FILTER>(null, filter);
        }
    }
}
