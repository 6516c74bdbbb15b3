/*
 * Serves HTTP endpoints for organization records on top of a tree-aware base controller: list and
 * paged queries, deletes, updates and single-record fetches. Most actions pass the request filter
 * straight to an inherited Wit* helper with no extra predicate. The NW-prefixed actions add their
 * own rules before or instead of that call. Update and NWUpdate write through TreeUpdateEntity and
 * then call SetOrgCache on the organization service, both inside the same SafeExecute lambda, so
 * the cache is rebuilt only after the write returns. Get and NWOrderEntities clear OrgId and set
 * IgnoreOrgRule before querying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/Organization")]
    public class OrganizationController : AuthorizeTreeApiController<T_FM_ORGANIZATION>
    {
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ORGANIZATION>> Entities([FromBody]KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按照树形的方式进行排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ORGANIZATION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Widens the query past the caller's own organization. When the client sends a PARENT_ID
        /// rule with an empty value, it gets back only the caller's organization as the root.
        /// </summary>
        [HttpPost]
        [Route("NWOrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ORGANIZATION>> NWOrderEntities([FromBody] KeywordFilter filter)
        {
            // The OrgId has to be captured before the next line nulls it, or the root-level
            // predicate below would compare ID against null.
            var curOrgId = filter.OrgId;
            filter.OrgId = null;
            filter.IgnoreOrgRule = true;

            System.Linq.Expressions.Expression<Func<T_FM_ORGANIZATION, bool>> predicate = t => true;
            // Example: a rule {Field: "PARENT_ID", Value: ""} or a null Value adds ID == curOrgId.
            // A rule carrying a GUID, or no PARENT_ID rule at all, leaves the predicate as t =>
            // true.
            var rule = filter.FilterGroup.Rules.FirstOrDefault(i => i.Field == "PARENT_ID");
            if (rule != null && string.IsNullOrEmpty(rule.Value?.ToString()))
            {
                predicate = predicate.And(i => i.ID == curOrgId);
            }
            return base.WitOrderEntities(predicate, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ORGANIZATION> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按照树形的方式进行排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ORGANIZATION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Goes through WitRealDelete, unlike the printer controllers, which call WitDelete.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// ids is parsed as one GUID, and new Guid throws FormatException for any other text before
        /// SafeExecute is reached. An unknown ID reports success. A found organization is never
        /// deleted: it always gets a failure result.
        /// </summary>
        [HttpGet]
        [Route("NWDelete")]
        public JsonActionResult<bool> NWDelete(string ids)
        {
            var item = this.GetEntities<T_FM_ORGANIZATION>(x => x.ID == new Guid(ids)).FirstOrDefault();
            if (item == null)
            {
                return this.SafeExecute(() =>
                {
                    return true;
                });
            }
            else
            {
                //根企业及已创建企业不允许删除
                if (item.PARENT_ID == null)
                {
                    return new JsonActionResult<bool>() { IsSuccessful = false, ErrorMessage = "根企业不允许删除！" };
                }
                else
                {
                    // Every non-root match ends here, so this endpoint removes nothing; the
                    // message points users to switching the record to disabled instead.
                    return new JsonActionResult<bool>() { IsSuccessful = false, ErrorMessage = "已创建企业建议启用状态改为禁用！" };
                }
            }
        }

        /// <summary>
        /// If TreeUpdateEntity throws, SetOrgCache is skipped, because both run in sequence inside
        /// one SafeExecute lambda.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_ORGANIZATION entity)
        {
            return this.SafeExecute(() =>
            {
                this.TreeUpdateEntity<T_FM_ORGANIZATION>(entity);

                //ERP刷新企业缓存
                var orgService = ServiceLocator.Instance.GetService<IFMOrganizationService>();
                orgService.SetOrgCache();

                    return true;
            });
        }

        /// <summary>
        /// An entity with a null PARENT_ID is always refused. If its ID already exists the edit is
        /// rejected, and otherwise the insert is rejected. Only entities that have a parent reach
        /// the same write-then-refresh path as Update.
        /// </summary>
        [HttpPost]
        [Route("NWUpdate")]
        public JsonActionResult<bool> NWUpdate([FromBody] T_FM_ORGANIZATION entity)
        {
            //根私有方法，新增不允许与根企业同级，修改或删除根企业的同级子企业时禁止修改、新增同级子企业
            if (entity.PARENT_ID == null)
            {
                //验证该企业是否是根企业的同级,且ID相同
                var item = this.GetEntities<T_FM_ORGANIZATION>(x => x.ID == entity.ID);
                // The query checks whether entity.ID already exists, which tells an attempted edit
                // of a top-level record apart from an attempted new top-level record.
                if (item.Any())
                {
                    return new JsonActionResult<bool>() { IsSuccessful = false, ErrorMessage = "该企业信息无法修改！" };
                }
                else
                {
                    return new JsonActionResult<bool>() { IsSuccessful = false, ErrorMessage = "无法新增与根企业同级子企业！" };
                }
            }
            else
            {
                return this.SafeExecute(() =>
                {
                    this.TreeUpdateEntity<T_FM_ORGANIZATION>(entity);

                    //ERP刷新企业缓存
                    var orgService = ServiceLocator.Instance.GetService<IFMOrganizationService>();
                    orgService.SetOrgCache();

                        return true;
                });
            }
        }

        /// <summary>
        /// The raw ids string goes unparsed to WitRealBatchDelete, so the base helper handles its
        /// format.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// Clearing OrgId and setting IgnoreOrgRule lets a single organization be fetched whatever
        /// the session's organization is.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ORGANIZATION> Get([FromBody] KeywordFilter filter)
        {
            filter.OrgId = null;
            filter.IgnoreOrgRule = true;
            return base.WitEntity(null, filter);
        }
    }
}
