/*
 * Adds a FullUpdate endpoint that saves an operation step and its safe-confirm, safe-measure and
 * deal-measure lists in one commit, under the route prefixes api/HM/OperationStep and
 * api/HM/HMOperationStep. Inside SafeExecute it first rejects a name already used by another step
 * of the same organization with error 030019. It then detaches each child list from the step and
 * stamps every child with the step's ORG_ID and ID. Finally it updates the step and batch-saves
 * each non-empty list inside a single UnifiedCommit.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{

    /// <summary>
    /// 作业过程流程节点
    /// </summary>
    [Route("api/HM/HMOperationStep")]
    [Route("api/HM/OperationStep")]
    public partial class OperationStepController : AuthorizeApiController<T_HM_OPERATION_STEP>
    {
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_OPERATION_STEP entity)
        {
            return SafeExecute(() =>
            {
                // BaseFilter built from entity.ORG_ID limits the name lookup to the step's own
                // organization.
                var existSteps = GetEntities<T_HM_OPERATION_STEP>(t => t.NAME == entity.NAME && t.ID != entity.ID, new BaseFilter(entity.ORG_ID));
                // Any other step with this name in the organization rejects the update; the step
                // being updated is not counted.
                if (existSteps != null && existSteps.Any())
                    ThrowError("030019");

                var safeConfirms = entity.Nav_SafeConfirms;
                // Clearing the navigation list means UpdateEntityNoCommit sees the step without
                // these children, which are saved on their own below.
                entity.Nav_SafeConfirms = null;
                if (safeConfirms != null && safeConfirms.Any())
                {
                    safeConfirms.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        // Every child is rewritten to the parent's organization and ID, so a child
                        // sent with any other ORG_ID or OPERATION_STEP_ID is saved under this
                        // step.
                        t.OPERATION_STEP_ID = entity.ID;
                    });
                }

                var safeMesasures = entity.Nav_SafeMeasures;
                entity.Nav_SafeMeasures = null;
                if (safeMesasures != null && safeMesasures.Any())
                {
                    safeMesasures.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_STEP_ID = entity.ID;
                    });
                }

                var safeDeal = entity.Nav_DealMeasures;
                entity.Nav_DealMeasures = null;
                if (safeDeal != null && safeDeal.Any())
                {
                    safeDeal.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_STEP_ID = entity.ID;
                    });
                }

                // The step update and all child saves share one UnifiedCommit, so they are
                // committed together, and null or empty lists are skipped.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (safeConfirms != null && safeConfirms.Any())
                        BantchSaveEntityNoCommit(safeConfirms);
                    if (safeMesasures != null && safeMesasures.Any())
                        BantchSaveEntityNoCommit(safeMesasures);
                    if (safeDeal != null && safeDeal.Any())
                        BantchSaveEntityNoCommit(safeDeal);
                });

                return true;
            });
        }
    }
}
