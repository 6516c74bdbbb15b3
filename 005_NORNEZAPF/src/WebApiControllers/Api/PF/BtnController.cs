/*
 * Exposes HTTP endpoints under api/PF/Btn for listing, paging, fetching, updating and deleting
 * T_PF_BTN rows. Reads delegate straight to the inherited Wit* helpers with no extra predicate.
 * Each write runs inside SafeExecute and also asks IPFFormService to record a form config version
 * of kind CT_PF_BTN. Update records that version after saving, while Delete and BatchDelete record
 * it before deleting, keyed by the id text they received.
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
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/Btn")]
    [RootOrg]
    public class BtnController : AuthorizeApiController<T_PF_BTN>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_BTN>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities<T_PF_BTN>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_BTN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities<T_PF_BTN>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_BTN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged<T_PF_BTN>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_BTN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_PF_BTN>(null, pageFilter);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_BTN entity)
        {
            return SafeExecute(() =>
            {
                // PAGE_ID takes the first non-null of the custom form, edit and table page ids, in
                // that order. For example, a null custom form id with an edit page id set gives
                // the edit page id, and three nulls leave PAGE_ID null.
                entity.PAGE_ID = entity.PAGE_CUSTOM_FORM_ID ?? entity.PAGE_EDIT_ID ?? entity.PAGE_TABLE_ID;
                UpdateEntity(entity);

                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // This runs after UpdateEntity, so the version is keyed by the ID of the entity as
                // it was saved.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_BTN, entity.ID.ToString());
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
                // The version is recorded before the row is deleted, using the id string exactly
                // as it was received.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_BTN, id);

                DeleteEntity<T_PF_BTN>(id);
                return true;
            });
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                IPFFormService ser = Infrastructure.Api.ServiceLocator.Instance.GetService<IPFFormService>();
                // The whole comma-separated string is passed as the key without splitting it, and
                // this happens even when ids is null or empty and nothing gets deleted.
                ser.CreateFormConfigVersion(PFFormConfigVersionEnum.CT_PF_BTN, ids);

                // Empty entries are dropped, so "a,,b" yields two ids, while null or empty input
                // yields null and skips the delete.
                string[] arrids = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries);
                if (arrids != null && arrids.Length > 0)
                    DeleteEntity<T_PF_BTN>(t => arrids.Contains(t.ID.ToString()));
                return true;
            });
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_BTN> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity<T_PF_BTN>(null, filter);
        }
    }
}
