/*
 * Exposes HTTP endpoints under two route prefixes for operation-link records and their child rows:
 * linked posts, safety confirmations, safety measures and handling measures. FullUpdate detaches
 * each child collection from the submitted record, stamps every child with the parent's ORG_ID and
 * ID, and then writes the parent and children through NoCommit calls grouped in one UnifiedCommit
 * call. GetEdit and FullOrderPaged read records with their navigations and fill POST with the
 * distinct names of the linked posts, joined by commas. The remaining endpoints pass straight to
 * the inherited Wit* helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    #region 作业环节
    /// <summary>
    /// 作业环节信息管理
    /// </summary>
    [Route("api/HM/HMOperationLink")]
    [Route("api/HM/OperationLink")]
    public class OperationLinkController : AuthorizeApiController<T_HM_OPERATION_LINK>
    {

        /// <summary>
        /// 保存完整化更新
        /// </summary>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_OPERATION_LINK entity)
        {
            // SafeExecute wraps the body, so the exceptions thrown below become the endpoint's
            // error response.
            return SafeExecute(() =>
            {
                // Another record (different ID) already using the same OPERATION_STEP_ID blocks
                // the save, so each operation step maps to at most one link.
                var info =
                    GetEntity<T_HM_OPERATION_LINK>(t => t.OPERATION_STEP_ID == entity.OPERATION_STEP_ID && t.ID != entity.ID, "Nav_OperationStep");
                if (info != null) throw new Exception("已存在名为" + info.Nav_OperationStep.NAME + "的数据,请修改作业名称");



                // Each child collection is held in a local before its navigation is nulled, so
                // UpdateEntityNoCommit writes only the parent row and the children are saved
                // separately below.
                ICollection<T_HM_OPERATION_LINK_POST> details = entity.Nav_LinkPost;
                // The evaluate-risk navigation is cleared and not kept in a local, so this
                // endpoint never saves those rows.
                entity.Nav_OperationLinkEvaluateRisk = null;
                entity.Nav_LinkPost = null;
                if (details != null && details.Any())
                {
                    // POST is rebuilt from the posts attached in the request, e.g. posts A, B, A
                    // give "A,B"; details whose Nav_Post is null are left out of the name list.
                    var postNames = details.Where(x => x.Nav_Post != null).Select(m => m.Nav_Post.NAME).Distinct().ToList();
                    entity.POST = string.Join(',', postNames);
                    details.ForEach(t =>
                    {
                        // Children inherit the parent's organisation and point at the parent ID,
                        // so they are linked even when the client sent them without these keys.
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_LINK_ID = entity.ID;
                        // Nav_Post is only needed for the name list above and is cleared before
                        // the detail is saved.
                        t.Nav_Post = null;
                    });
                }
                // Same detach-and-stamp pattern as the posts, without a derived summary field.
                var safeConfirms = entity.Nav_SafeConfirms;
                entity.Nav_SafeConfirms = null;
                if (safeConfirms != null && safeConfirms.Any())
                {
                    safeConfirms.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_LINK_ID = entity.ID;
                    });

                }
                var safeMesasures = entity.Nav_SafeMeasures;
                entity.Nav_SafeMeasures = null;
                if (safeMesasures != null && safeMesasures.Any())
                {
                    safeMesasures.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_LINK_ID = entity.ID;
                    });
                }
                var safeDeal = entity.Nav_DealMeasures;
                entity.Nav_DealMeasures = null;
                if (safeDeal != null && safeDeal.Any())
                {
                    safeDeal.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_LINK_ID = entity.ID;
                    });
                }
                // Parent first, then each non-empty child collection, all as NoCommit writes
                // inside the single UnifiedCommit call.
                UnifiedCommit(() =>
                {
                    // The parent is always updated; a null or empty child collection is skipped
                    // and produces no write.
                    if (entity != null)
                        UpdateEntityNoCommit(entity);

                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                    if (safeConfirms != null && safeConfirms.Any())
                        BantchSaveEntityNoCommit(safeConfirms);
                    if (safeMesasures != null && safeMesasures.Any())
                        BantchSaveEntityNoCommit(safeMesasures);
                    if (safeDeal != null && safeDeal.Any())
                        BantchSaveEntityNoCommit(safeDeal);

                });
                // Reached only when no duplicate was found and the commit call returned.
                return true;
            });
        }




        /// <summary>
        /// 获取完全用于编辑的数据
        /// </summary>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_HM_OPERATION_LINK> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The record ID is taken from the filter rule whose Field is "ID"; a missing or
                // empty value raises error 030017.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value?.ToString();
                if (string.IsNullOrEmpty(id)) ThrowError("030017");
                // Loads the record with every navigation the edit form needs, including each
                // linked post's Nav_Post so POST can be derived below.
                var info = GetEntity<T_HM_OPERATION_LINK>(id, "Nav_OperationStep", "Nav_WorkPermitType", "Nav_LinkPost", "Nav_LinkPost.Nav_Post", "Nav_SafeConfirms", "Nav_SafeMeasures", "Nav_DealMeasures", "Nav_Files");
                if (info.Nav_LinkPost != null && info.Nav_LinkPost.Any())
                {
                    // Same derivation of POST as in FullUpdate, so the edit form shows the current
                    // post names.
                    var postNames = info.Nav_LinkPost.Where(t => t.Nav_Post != null).Select(m => m.Nav_Post.NAME).Distinct().ToList();
                    info.POST = string.Join(',', postNames);
                }
                return info;
            });
        }


        /// <summary>
        /// 分页加载组织下完整排序的数据
        /// </summary>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_HM_OPERATION_LINK> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            KeywordPageFilter filter = new KeywordPageFilter();
            filter = pageFilter;
            // POST is removed from the rules sent to the query and matched against the names of
            // the linked posts in the query below.
            var rule = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "POST");
            if (rule != null) filter.FilterGroup.Rules.Remove(rule);
            // IgnoreDataRule is set on the filter before it is passed to GetOrderPageEntities.
            filter.IgnoreDataRule = true;
            var whereExpression = ExpressionExtensions.True<T_HM_OPERATION_LINK>();
            // Only rows not flagged as deleted are returned.
            whereExpression = whereExpression.And(e => e.IS_DELETED == false);
            if (rule != null)
            {
                string postName = rule.Value.ToString();
                // A row matches when any of its linked posts has a name containing the filter
                // text, e.g. "Drill" matches a post named "Drill Operator".
                whereExpression = whereExpression.And(t => t.Nav_LinkPost.Any(x => x.Nav_Post != null && x.Nav_Post.NAME.Contains(postName)));
            }
            // The session's MineType is a comma-separated list; e.g. "1,2" keeps only rows whose
            // MineType converts to the string "1" or "2". A null or empty value applies no mine
            // filter.
            if (NORNEZA.Infrastructure.Api.AppContext.CurrentSession.MineType != null)
            {
                string mineType = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.MineType;
                if (!string.IsNullOrEmpty(mineType))
                {
                    var tempList = mineType.Split(",").ToList();
                    whereExpression = whereExpression.And(t => tempList.Contains(t.MineType.ToString()));
                }
            }
            // Paging and ordering come from the filter; the filter conditions are combined into
            // whereExpression above.
            var pageResult = GetOrderPageEntities<T_HM_OPERATION_LINK>(whereExpression, filter);
            // POST is filled in for each returned row, in the same way as in GetEdit.
            if (pageResult.TotalCount > 0)
            {
                pageResult.Data.ForEach(t =>
                {
                    if (t.Nav_LinkPost != null && t.Nav_LinkPost.Any())
                    {
                        var postNames = t.Nav_LinkPost.Where(x => x.Nav_Post != null).Select(m => m.Nav_Post.NAME).Distinct().ToList();
                        t.POST = string.Join(',', postNames);
                    }
                });
            }
            return pageResult;
        }

        #region  基础增删改查操

        /// <summary>
        /// 获取无分页数据集合列表
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK>> Entities([FromBody] KeywordFilter filter)
        {
            // Unfiltered list; null means no extra expression beyond the client filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取无分页数据集合列表
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_LINK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Like Entities, but through the ordering helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据集合列表
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_LINK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged list with no extra server-side condition.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        ///  获取分页排序数据集合列表
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_LINK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and ordered list with no extra server-side condition.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delegates to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新基本数据
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_LINK entity)
        {
            // Plain update through WitUpdate, without the child handling or duplicate check of
            // FullUpdate.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 更新批量基本数据
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_LINK> entity)
        {
            // A null body yields a null list for the batch helper.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Delegates to WitRealBatchDelete with the ids string as sent.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取基本数据
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_OPERATION_LINK> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record matching the filter through WitEntity.
            return WitEntity(null, filter);
        }
        #endregion
    }
    #endregion
}
