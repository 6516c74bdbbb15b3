/*
 * Serves custom page records over HTTP. The read endpoints hand their filters to inherited query
 * helpers. Each write runs inside SafeExecute and asks the form service to create a MenuPageCustom
 * config version. The configuration lookup first resolves a form through a Redis-backed read, then
 * attaches the first custom page record stored under that form's ID.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{

    [Route("api/PF/PageCustom")]
    [RootOrg]
    public class PageCustomController : AuthorizeApiController<T_PF_PAGE_CUSTOM>
    {
        /// <summary>
        /// 自定義頁面多筆資料查詢
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_CUSTOM>> Entities([FromBody]KeywordFilter filter)
        {
            // The filter goes unchanged to the inherited helper, which does all matching;
            // OrderEntities below differs only in calling the ordered variant.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 自定義頁面多筆資料查詢(Redis)排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_CUSTOM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 自定義頁面分頁查詢
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_PAGE_CUSTOM> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paging values travel inside pageFilter itself; OrderPaged below uses the ordered
            // helper with the same filter.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 自定義頁面分頁查詢(Redis) 排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_CUSTOM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 刪除自定義頁面記錄
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var pFFormService = ServiceLocator.Instance.GetService<IPFFormService>();

                // The config version is created before the record is removed, using the raw id
                // string, so it runs even if the delete afterwards fails.
                pFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.MenuPageCustom, id);

                this.DeleteEntity<T_PF_PAGE_CUSTOM>(id);
                return true;
            });
        }

        /// <summary>
        /// 更新自定義頁面記錄
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_PAGE_CUSTOM entity)
        {
            return SafeExecute(() =>
            {
                // Saving comes first here, unlike the deletes, so the version call below follows
                // the stored record; entity.ID is read after the save and passed as its string
                // form.
                this.UpdateEntity<T_PF_PAGE_CUSTOM>(entity);

                var pFFormService = ServiceLocator.Instance.GetService<IPFFormService>();

                pFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.MenuPageCustom, entity.ID.ToString());

                return true;
            });
        }

        /// <summary>
        /// 批次刪除自定義頁面記錄
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var pFFormService = ServiceLocator.Instance.GetService<IPFFormService>();

                // The whole comma-joined ids string is passed as-is, not the split tokens produced
                // below.
                pFFormService.CreateFormConfigVersion(PFFormConfigVersionEnum.MenuPageCustom, ids);

                // Empty tokens are dropped, so "a,,b" gives ["a","b"]; null or empty ids skip
                // deletion, yet the call still returns true.
                string[] arrTmp = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries);

                if (arrTmp != null && arrTmp.Count() > 0)
                    this.DeleteEntity<T_PF_PAGE_CUSTOM>(m => arrTmp.Contains(m.ID.ToString()));

                return true;
            });
        }


        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_PAGE_CUSTOM> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }

        /// <summary>
        /// 获取自定义页面配置信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetCustomPageConfigInfo")]
        public JsonActionResult<CustomPageModel> GetCustomPageConfigInfo([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var keyword = filter.Keyword;
                // OrgType is forced to Main before the lookups below, which read the filter.
                filter.OrgType = FilterOrgTypeEnum.Main;
                // Keyword serves as the form key; a missing OrgId falls back to Guid.Empty.
                var nav_Form = GetEntityByRedis<T_PF_FORM>(keyword, filter.OrgId ?? Guid.Empty);

                // No matching form returns null data rather than an error.
                if (nav_Form == null) { return null; }

                var model = new CustomPageModel();
                model.Nav_Form = nav_Form;
                // Only page records keyed by the form's ID string are fetched; the first one is
                // kept, leaving Nav_PageCustom null when none exist.
                var lstPageCustoms = GetEntitiesByRedis<T_PF_PAGE_CUSTOM>(null, new BaseFilter(filter.GetOrgId()), nav_Form.ID.ToString());
                model.Nav_PageCustom = lstPageCustoms.FirstOrDefault();
                return model;
            });
        }

    }
}
