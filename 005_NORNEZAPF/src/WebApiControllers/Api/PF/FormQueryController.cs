/*
 * HTTP endpoints under api/PF/FormQuery for the rows that link a form to its search queries
 * (T_PF_FORM_QUERY). The list, paged and single-row reads pass the request filter straight to the
 * base controller helpers. Update and both delete endpoints call
 * IPFFormService.CreateFormConfigVersion with the SearchC kind and the affected id text, alongside
 * the data change. Deletes go through DoDelete, which removes the child T_PF_QUERY rows before the
 * link rows. GetSearchConfigInfo builds a SearchModel for one form, serves it from Redis when
 * reading the cache is enabled, and stores each newly built model there.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [RootOrg]
    [Route("api/PF/FormQuery")]
    public class FormQueryController : AuthorizeApiController<T_PF_FORM_QUERY>
    {

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_QUERY>> Entities([FromBody]KeywordFilter filter)
        {
            return base.WitEntities<T_PF_FORM_QUERY>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_QUERY>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // This is the ordered counterpart of Entities, wrapped in SafeExecute around
                // GetOrderEntities rather than using a Wit helper.
                var rst = GetOrderEntities<T_PF_FORM_QUERY>(null, filter);
                return rst;


            });
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM_QUERY> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return base.WitPaged<T_PF_FORM_QUERY>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM_QUERY> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged<T_PF_FORM_QUERY>(null, pageFilter);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_FORM_QUERY entity)
        {
            return SafeExecute(() =>
            {
                // The config version is recorded after the update succeeds, keyed by the entity's
                // ID as text.
                base.UpdateEntity<T_PF_FORM_QUERY>(entity);
                var iForm = ServiceLocator.Instance.GetService<IPFFormService>();
                iForm.CreateFormConfigVersion(PFFormConfigVersionEnum.SearchC, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        /// 删除表单检索器查询器关系
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var iForm = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version is recorded before the id is parsed, so it uses the raw id string
                // even when new Guid(id) then throws on malformed text.
                iForm.CreateFormConfigVersion(PFFormConfigVersionEnum.SearchC, id);
                var ids = new List<Guid>()
                {
                    new Guid(id)
                };
                this.DoDelete(ids);
                return true; ;
            });
        }

        private void DoDelete(List<Guid> ids)
        {
            // Child query rows are removed first, matched on PAGE_FORM_QUERY_ID, so no query row
            // is left pointing at a removed link row. A null reference is mapped to Guid.Empty so
            // the nullable column can be tested with Contains.
            base.DeleteEntity<T_PF_QUERY>(t =>
              ids.Contains(t.PAGE_FORM_QUERY_ID ?? Guid.Empty)
            );
            base.DeleteEntity<T_PF_FORM_QUERY>(t => ids.Contains(t.ID));

        }

        /// <summary>
        /// 批量删除表单检索器查询器关系
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var iForm = ServiceLocator.Instance.GetService<IPFFormService>();
                // The whole comma-separated string is passed as a single id argument, and this
                // call happens even when ids is null or empty.
                iForm.CreateFormConfigVersion(PFFormConfigVersionEnum.SearchC, ids);
                // Empty pieces are dropped, so "X,,Y" yields two entries. Any piece that is not a
                // GUID makes new Guid throw.
                var idlst = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();   //将字符串转换成guid类型。
                // Null or empty input skips deletion but still returns true.
                if (idlst != null && idlst.Any())
                    this.DoDelete(idlst);
                return true;
            });
        }


        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM_QUERY> Get([FromBody]KeywordFilter filter)
        {
            return base.WitEntity<T_PF_FORM_QUERY>(null, filter);
        }


        /// <summary>
        /// 用于检索器查询取数据
        /// </summary>
        /// <param name="filter">
        /// Keyword:表单编码
        /// Parameter1:表单ID
        /// Parameter2:查询器编码
        /// </param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetSearchConfigInfo")]
        public JsonActionResult<SearchModel> GetSearchConfigInfo([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var iSession = ServiceLocator.Instance.GetService<ISessionProvider>();
                var formId = filter.Parameter1;
                string queryCode = filter.Parameter2;
                string formCode = filter.Keyword;
                //缓存key
                var cachekey = $"SEARCH_CONFIG_{formCode}_{formId}_{queryCode}_{filter.GetOrgId()}";
                // Cache reads are on by default. A RedisFormConfig setting overrides this, and
                // bool.Parse throws on any text other than true or false.
                bool useRedisFormConfig = true;
                var redisFormConfig = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(redisFormConfig))
                    useRedisFormConfig = bool.Parse(redisFormConfig);
                if (useRedisFormConfig)
                {
                    // A cache hit returns before any database access.
                    if (CsRedisManager.KeyExists(cachekey))
                        return CsRedisManager.StringGet<SearchModel>(cachekey);
                }
                T_PF_FORM form = null;
                filter.OrgType = FilterOrgTypeEnum.NoFilter;
                // The lookup by code is scoped to the filter's org. When no code is given or
                // nothing matches, Parameter1 is used as the form id. The null return happens
                // before the cache write, so misses are never stored.
                if (!string.IsNullOrEmpty(formCode))
                    form = base.GetEntity<T_PF_FORM>(i => i.CODE == formCode, new BaseFilter(filter.GetOrgId()));
                if (form == null)
                {
                    form = base.GetEntity<T_PF_FORM>(formId);
                    if (form == null)
                        return null;
                }

                SearchModel model = new SearchModel() { Nav_Form = form };

                System.Linq.Expressions.Expression<Func<T_PF_FORM_QUERY, bool>> add = t => t.PAGE_FORM_ID == form.ID;
                // Link rows are loaded with their Nav_Querys and sorted by NUM ascending.
                var formQuery = base.GetEntities<T_PF_FORM_QUERY>(add, new BaseFilter(filter.GetOrgId()), nameof(T_PF_FORM_QUERY.Nav_Querys)).OrderBy(t => t.NUM).ToList();
                if (formQuery != null && formQuery.Any())
                {
                    // With a query code, each link row keeps only the queries whose CODE matches.
                    // The link rows themselves stay even if their lists become empty.
                    if (!string.IsNullOrEmpty(queryCode))
                        formQuery.ForEach(i => i.Nav_Querys = i.Nav_Querys.Where(x => x.CODE == queryCode).ToList());
                }
                model.Nav_FormQuery = formQuery;
                // The full model, including any narrowed query lists, is stored under the key
                // built above.
                CsRedisManager.StringSet(cachekey, model, -1);
                return model;
            
            });
        }
    }
}
