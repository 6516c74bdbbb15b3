/*
 * Exposes HTTP endpoints for page table panels. The query and paging routes pass straight to the
 * inherited Wit* helpers with no extra predicate. The write routes run inside SafeExecute and call
 * the form service's CreateFormConfigVersion with the PageTablePanel kind. Delete and BatchDelete
 * both end in DoDelete, which first unlinks the columns that point at the panels and then removes
 * the panels.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/PageTablePanel")]
    [RootOrg]
    public class PageTablePanelController : AuthorizeApiController<T_PF_PAGE_TABLE_PANEL>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_TABLE_PANEL>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_PF_PAGE_TABLE_PANEL>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_PF_PAGE_TABLE_PANEL> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_PF_PAGE_TABLE_PANEL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var idper = ServiceLocator.Instance.GetService<IPFFormService>();


                // The version call gets the raw id string and runs before the id is parsed, so it
                // has already happened when new Guid throws a FormatException for a string that is
                // not a GUID.
                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTablePanel, id);


                List<Guid> ids = new List<Guid>() { new Guid(id) };
                DoDelete(ids);
                return true;
            });
        }

        void DoDelete(List<Guid> ids)
        {
            // A column with no panel is compared as Guid.Empty, so it is picked up only if ids
            // itself contains Guid.Empty.
            var colentities = GetEntities<T_PF_COLUMN>(t => ids.Contains(t.PAGE_TABLE_PANEL_ID??Guid.Empty), new BaseFilter()).ToList();
            if (colentities.Any())
            {
                // Columns are kept, not deleted: clearing the panel link and the default flag
                // stops them from referring to a panel that is about to disappear.
                colentities.ForEach(t => {
                    t.IS_DEFAULT = false;
                    t.PAGE_TABLE_PANEL_ID = null;

                });
            }
            if (colentities.Any())
                BantchUpdateEntity(colentities);


            // Panels are removed only after the column update, so no column still points at a
            // deleted panel.
            DeleteEntity<T_PF_PAGE_TABLE_PANEL>(t => ids.Contains(t.ID));
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PAGE_TABLE_PANEL entity)
        {
            return SafeExecute(() =>
            {
                // The version is recorded after the save and uses entity.ID; if UpdateEntity
                // throws, no version is created.
                UpdateEntity(entity);





                var idper = ServiceLocator.Instance.GetService<IPFFormService>();


                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTablePanel, entity.ID.ToString());

                return true;
            });
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {


                var idper = ServiceLocator.Instance.GetService<IPFFormService>();


                // The whole comma-separated string is passed on unsplit, exactly as received.
                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTablePanel, ids);

                // For example, "a,,b" yields two pieces because empty entries are dropped. A null
                // or empty string gives a null list, so nothing is deleted. Any piece that is not
                // a GUID throws before any row is removed, but the version call above has already
                // run.
                List<Guid> list = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (list != null && list.Count > 0)
                    DoDelete(list);

                return true;
            });
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_PF_PAGE_TABLE_PANEL> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
