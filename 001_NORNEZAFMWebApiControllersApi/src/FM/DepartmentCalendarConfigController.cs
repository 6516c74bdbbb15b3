/*
 * Saves and deletes a department calendar configuration together with its detail rows and team
 * rows. FullUpdate checks the child collections, updates the parent, stamps each child with the
 * parent ID and batch-saves them inside one UnifiedCommit. FullDelete removes detail and team rows
 * by parent ID, then the parent, also within one UnifiedCommit.
 */
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM;

/// <summary>
/// 部门日历配置业务控制器
/// </summary>
[Route("api/FM/FMDepartmentCalendarConfig")]
public class DepartmentCalendarConfigController : AuthorizeApiController<T_FM_DEPARTMENT_CALENDAR_CONFIG>
{
    /// <summary>
    /// 全表修改部门日历配置
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("FullUpdate")]
    #region FullUpdate

    public JsonActionResult<bool> FullUpdate([FromBody] T_FM_DEPARTMENT_CALENDAR_CONFIG entity)
    {
        return SafeExecute(() =>
        {
            
            if (entity != null)
            {
                // Clamps CURR_TIME so it is never earlier than START_TIME; a later value is kept
                // unchanged.
                entity.CURR_TIME = entity.CURR_TIME < entity.START_TIME ? entity.START_TIME : entity.CURR_TIME;
                // Both collections are held in locals before the detail navigation is cleared, so
                // the detail rows are written only by the batch save below.
                var detail = entity.Nav_DepartmentCalendarConfigDetail;
                var team = entity.Nav_DepartmentCalendarConfigTeam;
                entity.Nav_DepartmentCalendarConfigDetail = null;

                if (detail == null || team == null)
                {
                    ThrowError("040002");
                }

                // The number of distinct team NUM values must equal the count of non-deleted
                // details, e.g. team NUMs 1, 2, 2 give 2, so exactly 2 live details are required.
                if (team.Select(i => i.NUM).Distinct().Count() != detail.Count(t => t.IS_DELETED == false))
                {
                    ThrowError("040003");
                }
                
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (detail != null)
                    {
                        detail.ForEach(i => i.DEPARTMENT_CALENDAR_CONFIG_ID = entity.ID);
                        BantchSaveEntityNoCommit(detail);
                    }    
                    if (team != null)
                    {
                        team.ForEach(i => i.DEPARTMENT_CALENDAR_CONFIG_ID = entity.ID);
                        BantchSaveEntityNoCommit(team);
                    }                                
                });
            }
            // A null entity saves nothing yet still returns true.
            return true;
        });
    }

    #endregion

    /// <summary>
    /// 删除部门日历
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("FullDelete")]
    #region FullDelete

    public JsonActionResult<bool> FullDelete(string id)
    {
        return SafeExecute(() =>
        {
            UnifiedCommit(() =>
            {
                // An id that is not a valid Guid makes new Guid throw; detail and team rows are
                // deleted before their parent.
                DeleteEntityNoCommit<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL>(i => i.DEPARTMENT_CALENDAR_CONFIG_ID == new Guid(id));
                DeleteEntityNoCommit<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>(i => i.DEPARTMENT_CALENDAR_CONFIG_ID == new Guid(id));
                DeleteEntityNoCommit<T_FM_DEPARTMENT_CALENDAR_CONFIG>(id);
            });
            return true;
        });
    }

    #endregion
}
