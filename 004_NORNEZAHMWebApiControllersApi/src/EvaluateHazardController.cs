/*
 * Exposes HTTP endpoints for T_HM_EVALUATE_HAZARD records, reachable under both
 * api/HM/HMEvaluateHazard and api/HM/EvaluateHazard. Most actions hand their request body or query
 * value straight to an inherited Wit* helper, so their query, paging, update and delete behaviour
 * comes from AuthorizeApiController. FullUpdate is the exception: it splits a posted record into
 * the parent row and five child measure lists and saves them together in one commit callback.
 */
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 危害评估控制器
    /// </summary>
    [Route("api/HM/HMEvaluateHazard")]
    [Route("api/HM/EvaluateHazard")]
    public class EvaluateHazardController : AuthorizeApiController<T_HM_EVALUATE_HAZARD>
    {
        /// <summary>
        /// 保存完整数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_EVALUATE_HAZARD entity)
        {
            return this.SafeExecute(() =>
            {
                // The five child measure lists are captured before the navigation properties are
                // cleared, so the parent can be updated on its own while the lists are kept for
                // saving afterwards.
                var IndividualDel = entity.Nav_EvaluateHazardIndividualMeasures;
                var EngineeringDel = entity.Nav_EvaluateHazardEngineeringMeasures;
                var ManagementDel = entity.Nav_EvaluateHazardManagementMeasures;
                var EducationDel = entity.Nav_EvaluateHazardEducationMeasures;
                var EmergencyDel = entity.Nav_EvaluateHazardEmergencyMeasures;
                entity.Nav_EvaluateHazardIndividualMeasures = null;
                entity.Nav_EvaluateHazardEngineeringMeasures = null;
                entity.Nav_EvaluateHazardManagementMeasures = null;
                entity.Nav_EvaluateHazardEducationMeasures = null;
                entity.Nav_EvaluateHazardEmergencyMeasures = null;
                // The parent update and every list save use NoCommit calls inside the single
                // delegate given to UnifiedCommit, so they are grouped under one commit rather
                // than committed one by one.
                this.UnifiedCommit(() =>
                {
                    if (entity != null) this.UpdateEntityNoCommit(entity);
                    // A list that is null or empty is skipped, so posting no individual measures
                    // writes nothing for that measure type; each of the next four lines applies
                    // the same rule to its own list.
                    if (IndividualDel != null && IndividualDel.Any()) this.BantchSaveEntityNoCommit(IndividualDel);
                    if (EngineeringDel != null && EngineeringDel.Any()) this.BantchSaveEntityNoCommit(EngineeringDel);
                    if (ManagementDel != null && ManagementDel.Any()) this.BantchSaveEntityNoCommit(ManagementDel);
                    if (EducationDel != null && EducationDel.Any()) this.BantchSaveEntityNoCommit(EducationDel);
                    if (EmergencyDel != null && EmergencyDel.Any()) this.BantchSaveEntityNoCommit(EmergencyDel);
                });
                // True is returned once the commit delegate has run; it carries no count of rows
                // written.
                return true;
            });
        }

        /// <summary>
        /// 查询T_HM_EVALUATE_HAZARD的多个实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD>> Entities(
            [FromBody] KeywordFilter filter)
        {
            // Null is passed as the first argument, so the filter's own contents alone shape the
            // query.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据序号OrderBy查询T_HM_EVALUATE_HAZARD的多个实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD>> OrderEntities(
            [FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling the ordering helper, which applies the
            // sequence-number ordering named in the summary.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 查询分页T_HM_EVALUATE_HAZARD的多个实体
        /// </summary>
        /// <param name="pageFilter">过滤器，查询开始位置，每页条数等（默认值1条）</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_HAZARD> Paged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // Start position and page size come from pageFilter; the helper builds the paged
            // result.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 查询分页T_HM_EVALUATE_HAZARD的多个实体
        /// </summary>
        /// <param name="pageFilter">过滤器，查询开始位置，每页条数等（默认值1条）</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_HAZARD> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // Same as Paged except that the ordering helper is used.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 真删除T_HM_EVALUATE_HAZARD
        /// </summary>
        /// <param name="id">T_HM_EVALUATE_HAZARD主键</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives as a query value on a GET request, and the record is removed outright
            // rather than flagged.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新EF实体
        /// 注：post提交数据中 Data 属性中包含需要的 T_HM_EVALUATE_HAZARD 的更新实体
        /// </summary>
        /// <param name="entity">T_HM_EVALUATE_HAZARD 的实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update(
            [FromBody] T_HM_EVALUATE_HAZARD entity)

        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新EF实体
        /// 注：post提交数据中 Data 属性中包含需要的 T_HM_EVALUATE_HAZARD 的更新对象数组
        /// </summary>
        /// <param name="entity">T_HM_EVALUATE_HAZARD 的对象数组实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate(
            [FromBody] BatchUpdateModel<T_HM_EVALUATE_HAZARD> entity
            )

        {
            // The null-conditional operator passes null on when the body or its Data is missing,
            // leaving that case to the helper.
            return WitBantchUpdate(entity?.Data);

        }

        /// <summary>
        /// 批量真删除EF实体
        /// </summary>
        /// <param name="ids">T_HM_EVALUATE_HAZARD 的多个对象id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids come in one string, and the helper decides how it is split.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单个T_HM_EVALUATE_HAZARD实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_HAZARD> Get(
            [FromBody] KeywordFilter filter
            )
        {

            // Uses the same KeywordFilter as Entities but returns a single record.
            return WitEntity(null, filter);
        }
    }
}
