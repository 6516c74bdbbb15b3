/*
 * Serves page-tree configuration. It offers list, paging, get, update and delete routes over tree
 * entities, plus GetTreePageConfigInfo, which builds a TreePageModel from the form, its tree, the
 * tree columns, buttons and picture filters and caches that model in Redis. Several reads rewrite
 * each column's non-empty ENUM through DataHelper.EnumToString before returning. Update and both
 * delete routes first record a PageTree config version through IPFFormService. The deletes then go
 * through DoDelete, which removes tree columns before the trees themselves.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.BD;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NORNEZA.PF.WebApiControllers.Api.PF
{

    [Route("api/PF/PageTree")]
    [RootOrg]
    public class PageTreeController : AuthorizeApiController<T_PF_PAGE_TREE>
    {
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_TREE>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_PAGE_TREE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var list = GetOrderEntities<T_PF_PAGE_TREE>(null, filter);
                // The returned entities are changed in place: only columns whose ENUM is non-empty
                // are converted, and the rest are left untouched.
                list.ForEach(x =>
                {
                    if (x.Nav_Columns != null)
                        x.Nav_Columns.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach(i => i.ENUM = DataHelper.EnumToString(i.ENUM));

                });
                return list;
            }); ;
        }
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_PF_PAGE_TREE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_PF_PAGE_TREE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_PAGE_TREE entity)
        {
            return SafeExecute(() =>
            {
                UpdateEntity(entity);
                var idper = ServiceLocator.Instance.GetService<IPFFormService>();


                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTree, entity.ID.ToString());

                return true;
            });
        }
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var idper = ServiceLocator.Instance.GetService<IPFFormService>();

                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTree, id);
                List<Guid> ids = new List<Guid>() { new Guid(id) };
                DoDelete(ids);
                return true;
            });
        }

        void DoDelete(List<Guid> ids)
        {
            // Unlike the panel controller, child columns are deleted outright rather than
            // unlinked, and they go first so no column is left pointing at a removed tree.
            DeleteEntity<T_PF_TREE_COLUMN>(t => ids.Contains(t.PAGE_TREE_ID));


            DeleteEntity<T_PF_PAGE_TREE>(t => ids.Contains(t.ID));
        }
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {

           var idper = ServiceLocator.Instance.GetService<IPFFormService>();



                idper.CreateFormConfigVersion(PFFormConfigVersionEnum.PageTree, ids);
                // Same parsing as the panel controller: empty pieces are dropped, a null or empty
                // input deletes nothing, and a non-GUID piece throws after the version call.
                List<Guid> list = string.IsNullOrEmpty(ids) ? null : ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                if (list != null && list.Count > 0)
                    DoDelete(list);

                return true;
            });
        }
        [HttpPost, Route("Get")]
        public JsonActionResult<T_PF_PAGE_TREE> Get([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var entity = GetEntity(null, filter);
                // A missing tree is reported by throwing instead of returning null.
                if (entity == null)
                    throw new Exception("不存在此表单");

                if (entity.Nav_Columns != null && entity.Nav_Columns.Any(i => !string.IsNullOrEmpty(i.ENUM)))
                    entity.Nav_Columns.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach(i => i.ENUM = DataHelper.EnumToString(i.ENUM));
                return entity;
            });

        }
        [HttpPost, Route("GetTreePageConfigInfo")]
        public JsonActionResult<TreePageModel> GetTreePageConfigInfo([FromBody]KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword carries the form code, and the code is required because it feeds both
                // the cache key and the form lookup.
                var code = filter.Keyword;
                if (string.IsNullOrEmpty(code))
                    throw new Exception("表单CODE不允许为空");

                // The caller's filter is modified in place before it is used for the org id.
                filter.OrgType = FilterOrgTypeEnum.IgnoreRule;


                // For example, Keyword "ORDER" gives a key of "PAGE_TREE_ORDER_" followed by the
                // org id, so each form and org pair has its own cache entry.
                var key = string.Format("PAGE_TREE_{0}_{1}", filter.Keyword, filter.OrgId);
                // Cache reads are on by default. If RedisFormConfig is set, it must parse as a
                // boolean ("true" or "false", in any case), or bool.Parse throws.
                var redisConfig = true;

                var appSettingString = ConfigurationManager.AppSettings["RedisFormConfig"];
                if (!string.IsNullOrEmpty(appSettingString))
                    redisConfig = bool.Parse(appSettingString);


                if (redisConfig)
                {
                    // On a cache hit the stored model is returned as is, skipping every database
                    // read and the ENUM conversion below; the conversion was already applied when
                    // the model was stored.
                    if (CsRedisManager.KeyExists(key))
                    {
                        return CsRedisManager.StringGet<TreePageModel>(key);                
       }
                }

     T_PF_FORM form = GetEntityByRedis<T_PF_FORM>(code,filter.GetOrgId());
                // When the form or its tree is missing, null is returned and nothing is cached, so
                // the next call tries again.
                if (form == null)
                    return null;

                // This org-scoped filter, sorted by NUM, is shared by the column and button reads,
                // and both use the tree ID as their extra key.
                BaseFilter baseFilter = new BaseFilter(filter.GetOrgId());
                baseFilter.Sort = "NUM";

                // The tree is found through the form ID alone; baseFilter is not applied here.
                var tree = GetEntity<T_PF_PAGE_TREE>(t => t.PAGE_FORM_ID == form.ID);
                if (tree == null)
                    return null;
                TreePageModel model = new TreePageModel();
                model.Nav_Form = form;
                model.Nav_PageTree = tree;
                var cols = GetEntitiesByRedis<T_PF_TREE_COLUMN>(null, baseFilter, tree.ID.ToString());
                model.Nav_Columns = cols;

                if (model.Nav_Columns != null)
                {
                    model.Nav_Columns.Where(i => !string.IsNullOrEmpty(i.ENUM)).ForEach(i => i.ENUM = DataHelper.EnumToString(i.ENUM));
                }
                model.Nav_Btns = GetEntitiesByRedis<T_PF_BTN>(null, baseFilter, tree.ID.ToString());


                // Despite its name, this filter is used for the picture filters. It sorts by NUM
                // ascending, ignores org rules, and SelectField limits the loaded data to the
                // picture code, NUM and the detail name, field type, operator and value.
                BaseFilter btnFilter = new BaseFilter();
                btnFilter.Sort = "NUM";
                btnFilter.Order = DbOrder.ASC;
                btnFilter.OrgType = FilterOrgTypeEnum.IgnoreRule;
                btnFilter.SelectField = new string[]
       {
                    nameof(T_PF_PIC_FILTER.Nav_Picture)+"."+nameof(T_BD_PICTURE.CODE),
                    nameof(T_PF_PIC_FILTER.NUM),
                    nameof(T_PF_PIC_FILTER.Nav_PicFilterDetail)+"."+nameof(T_PF_PIC_FILTER_DETAIL.NAME),
                    nameof(T_PF_PIC_FILTER.Nav_PicFilterDetail)+"."+nameof(T_PF_PIC_FILTER_DETAIL.FIELD_TYPE),
                    nameof(T_PF_PIC_FILTER.Nav_PicFilterDetail)+"."+nameof(T_PF_PIC_FILTER_DETAIL.OPERATE),
                    nameof(T_PF_PIC_FILTER.Nav_PicFilterDetail)+"."+nameof(T_PF_PIC_FILTER_DETAIL.VALUE)
       };
                model.Nav_PicFilter = GetEntities<T_PF_PIC_FILTER>(i => i.PAGE_FORM_ID == form.ID, btnFilter).ToList();

                // The model is written to Redis even when RedisFormConfig turns cache reads off,
                // so the entry is refreshed on every uncached build.
                CsRedisManager.StringSet(key, model); 
    return model;
            });
        }
    }


}
