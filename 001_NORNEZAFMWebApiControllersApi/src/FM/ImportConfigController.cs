/*
 * Exposes HTTP endpoints for import configuration records, mostly by forwarding each request to
 * the generic query, paging, update and delete helpers of the base controller with no extra
 * filter. OrderPaged is the one listing endpoint that narrows its results, to enabled records
 * only. GetImportConfig bypasses those helpers and fetches an assembled import configuration model
 * from the import service.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.IServices.FM;
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Collections.Generic;
namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/ImportConfig")]
    public class ImportConfigController : AuthorizeApiController<T_FM_IMPORT_CONFIG>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_IMPORT_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_IMPORT_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_IMPORT_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_IMPORT_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Only rows whose ENABLE_STATUS equals the Enable value are paged here, unlike Paged,
            // which passes no filter at all.
            return base.WitOrderPaged(t => t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, pageFilter);
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_IMPORT_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitDelete(id);
        }
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_IMPORT_CONFIG entity)
        {
            return base.WitUpdate(entity);
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitBatchDelete(ids);
        }
        [HttpPost, Route("GetImportConfig")]
        public JsonActionResult<ImportConfigModel> GetImportConfig([FromBody] KeywordFilter filter)
        {
            return SafeExecute<ImportConfigModel>(() =>
            {
                // The keyword carries the import configuration number; a null or empty value fails
                // here, before the service is resolved.
                string importNO = filter.Keyword;
                if (string.IsNullOrEmpty(importNO)) 
                    throw new Exception("导入配置编号不允许为空");
                var service = ServiceLocator.Instance.GetService<IFMImportService>();
                // OrgId must be set, because reading Value on a null nullable throws
                // InvalidOperationException. The service is looked up on each call rather than
                // injected into the controller.
                return service.GetImportConfig(filter.OrgId.Value, importNO);
            });
        }
    }
}
