/*
 * Checks and saves a plan setting together with its department links. The department list is
 * detached from the plan, and each link's department navigation is cleared. The check frequency is
 * then tested for the field it needs. Stored links that are missing from the request are looked
 * up. Finally the plan update, the saving of the sent links and the deletion of the missing ones
 * run inside one unified commit.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    /// <summary>
    /// 维修计划信息API
    /// </summary>
    [Route("api/SC/SCMTPalnSet")]
    public class SCMTPalnSetController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.SC.T_SC_MT_PLAN_SET>
    {
        /// <summary>
        /// 保存维修计划设置及部门信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] NORNEZA.MS.Domain.Entities.SC.T_SC_MT_PLAN_SET entity)
        {
            return SafeExecute(() =>
            {
                var listDep = entity.Nav_ListSetDepartment;
                // Detaching the list lets the plan row be updated on its own; the links are saved
                // separately from listDep below.
                entity.Nav_ListSetDepartment = null;
                if (listDep != null && listDep.Any())
                {
                    listDep.ForEach(i => { i.Nav_Department = null; });
                }

                var msg = string.Empty;
                // Week needs WEEKDATA, and Month or Quarter need DATA. Day, Year, Immediately and
                // SingleProject need neither, and any value not listed passes unchecked. For
                // example, a Month plan with DATA null leaves msg set, and the throw below stops
                // the save before anything is written.
                switch (entity.PLANCHECKFREQUENCY)
                {
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Day:
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Year:
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Immediately:
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.SingleProject:
                        break;
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Week:
                        if (entity.WEEKDATA == null)
                            msg = "请选择触发星期";
                        break;
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Month:
                    case MS.Domain.Enums.BSPLANCHECKFREQUENCYEnum.Quarter:
                        if (entity.DATA == null)
                            msg = "请选择日";
                        break;
                }
                if (!string.IsNullOrEmpty(msg)) throw new Exception(msg);

                // The plan's stored links that the update no longer holds are removed with it.
                var listDepIDs = listDep == null ? new List<Guid>() : listDep.Select(e => e.ID).ToList();
                // Example: if the store holds links A, B and C for this plan and the request sends
                // A and C, only B's ID is collected for deletion. A null or empty request list
                // collects every stored link of the plan.
                var listDepDel = GetEntities<NORNEZA.MS.Domain.Entities.SC.T_SC_MT_PLAN_SET_DEPARTMENT>(e => e.PLAN_SET_ID == entity.ID && !listDepIDs.Contains(e.ID)).Select(e => e.ID).ToList();

                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (listDep != null && listDep.Any()) BantchSaveEntityNoCommit(listDep);
                    if (listDepDel.Any()) BantchDeleteEntityNoCommit<NORNEZA.MS.Domain.Entities.SC.T_SC_MT_PLAN_SET_DEPARTMENT>(listDepDel);
                }
                    );
                return true;
            });
        }
    }
}
