/*
 * Serves HTTP endpoints for import configuration detail records and their child field rows. The
 * plain endpoints forward to the base controller's generic helpers without an extra filter. The
 * Full variants also handle the children: their deletes remove the field rows linked by
 * IMPORT_CONFIG_DETAIL_ID before the detail rows, and FullUpdate saves the detail and then writes
 * its fields with the foreign key set to the detail's ID.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/ImportConfigDetail")]
    public class ImportConfigDetailController : AuthorizeApiController<T_FM_IMPORT_CONFIG_DETAIL>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_IMPORT_CONFIG_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_IMPORT_CONFIG_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_IMPORT_CONFIG_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_IMPORT_CONFIG_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null,pageFilter);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_IMPORT_CONFIG_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_IMPORT_CONFIG_DETAIL entity)
        {
            return base.WitUpdate(entity);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitBatchDelete(ids);
        }
        [HttpGet, Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // An empty id returns false without touching the database; a non-empty id that is
                // not a valid Guid makes the Guid constructor throw.
                if (string.IsNullOrEmpty(id))
                    return false;
                // Child fields are removed first so that no field row is left pointing at a
                // deleted detail.
                DeleteEntity<T_FM_IMPORT_CONFIG_FIELD>(t => t.IMPORT_CONFIG_DETAIL_ID == new System.Guid(id));
                DeleteEntity<T_FM_IMPORT_CONFIG_DETAIL>(id);
                return true;
            });
        }
        [HttpGet, Route("FullBatchDelete")]
        public JsonActionResult<bool> FullBatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(ids))
                    return false;
                // Empty pieces are dropped, so two Guids joined by a double comma still give a
                // list of two. An input of only commas gives an empty list, and then nothing is
                // deleted but true is still returned.
                List<System.Guid> tmpIds = ids.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(t => new System.Guid(t)).ToList();
                if (tmpIds.Any())
                {
                    DeleteEntity<T_FM_IMPORT_CONFIG_FIELD>(t => tmpIds.Contains(t.IMPORT_CONFIG_DETAIL_ID));
                    DeleteEntity<T_FM_IMPORT_CONFIG_DETAIL>(t => tmpIds.Contains(t.ID));
                }
                return true;
            });
        }
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_IMPORT_CONFIG_DETAIL entity)
        {
            return SafeExecute(() =>
            {
                // The field collection is taken off the entity so that the detail is updated on
                // its own, and the fields are written afterwards in a separate batch.
                var fields = entity.Nav_Fields;
                entity.Nav_Fields = null;
                if (fields != null && fields.Any())
                {
                    fields.ForEach(t => {
                        // Each field gets the detail's ID as its foreign key, replacing whatever
                        // the client sent, so every saved field attaches to this detail.
                        t.IMPORT_CONFIG_DETAIL_ID = entity.ID;
                    });
                }
                UpdateEntity<T_FM_IMPORT_CONFIG_DETAIL>(entity);
                // The batch save runs only when there are fields; a null or empty list leaves the
                // existing field rows untouched.
                if (fields != null && fields.Any())
                    BantchSaveEntity<T_FM_IMPORT_CONFIG_FIELD>(fields);
                return true;
            });
        }
    }
}
