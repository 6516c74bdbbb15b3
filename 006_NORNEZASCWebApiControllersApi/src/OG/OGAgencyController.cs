/*
 * Serves department (agency) records over HTTP: two read endpoints and two that save an agency
 * with its parent and its user links. OrderPagedOther returns an organisation's departments plus
 * two extra in-memory entries, and OrderPagedWithOutClassDep returns departments of three level
 * types across all organisations. Update and FullUpdate share the same order of steps: they read
 * the parent if PARENT_ID is set, detach Nav_Users from the entity and re-point each user at the
 * agency, then write the agency, the parent and the users.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace NORNEZA.SC.WebApi.Controllers.Api.OG
{

    /// <summary>
    /// 部门管理 Controller
    /// </summary>
    /// 
    [Route("api/OG/OGAgency")]
    public class OGAgencyController : AuthorizeTreeApiController<T_OG_AGENCY>
    {
        /// <summary>
        /// 分页排序获取部门列表
        /// </summary>
        /// <param name="pageFilter">分页排序参数</param>
        /// <returns>部门列表</returns>
        [HttpPost]
        [Route("OrderPagedOther")]
        public PagedActionResult<T_OG_AGENCY> OrderPagedOther([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging and sorting from the filter are not applied. TotalCount is the full list size
            // including the two added entries, so 5 stored rows give a count of 7.
            var list = GetEntities<T_OG_AGENCY>(t => t.ORG_ID == pageFilter.OrgId).ToList();
            // These two entries are built in memory only, with fixed IDs and names, and are
            // appended after the stored rows.
            var t1 = new T_OG_AGENCY { ID = new Guid("00000000-0000-0000-0000-000000000000"), ORG_ID = pageFilter.OrgId, NAME = "通知部门" };
            var t3 = new T_OG_AGENCY { ID = new Guid("99999999-9999-9999-9999-999999999999"), ORG_ID = pageFilter.OrgId, NAME = "上级部门" };
            list.Add(t1);
            list.Add(t3);
            return new PagedActionResult<T_OG_AGENCY> { Data = list, TotalCount = list.Count };
        }

        /// <summary>
        /// 分页排序获取部门（一级二级）
        /// </summary>
        /// <param name="pageFilter">分页排序参数</param>
        /// <returns>部门列表</returns>
        [HttpPost]
        [Route("OrderPagedWithOutClassDep")]
        public JsonActionResult<List<T_OG_AGENCY>> OrderPagedWithOutClassDep([FromBody] KeywordPageFilter pageFilter)
        {
            // The query keeps only the three listed LEVEL values, with no organisation filter. The
            // rows are then sorted in memory by the LEVEL enum's order, and TotalCount equals the
            // number of matched rows.
            var list = GetEntities<T_OG_AGENCY>(t => t.LEVEL ==FMDepartmentType.Group ||t.LEVEL ==FMDepartmentType.班组||t.LEVEL== FMDepartmentType.Device).ToList();
            return new JsonActionResult<List<T_OG_AGENCY>>() {
                Data = list.OrderBy(t=>t.LEVEL).ToList(),
                IsSuccessful=true ,
                TotalCount =list.Count,
            };
        }

        /// <summary>
        /// 更新 Update
        /// </summary>
        /// <param name="entity">部门实体</param>
        /// <returns>Json</returns>
        [HttpPost]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_OG_AGENCY entity)
        {
            return SafeExecute(() =>
            {
                if (entity.PARENT_ID.HasValue)
                {
                    // The parent is marked as a non-leaf. It is saved through UpdateEntity here,
                    // before and apart from the UnifiedCommit block below.
                    var parent = GetEntity<T_OG_AGENCY>(entity.PARENT_ID.ToString());
                    if (parent != null)
                    {
                        parent.IS_LEAF = false;
                        UpdateEntity<T_OG_AGENCY>(parent);
                    }
                }
                //更新人员
                var users = entity.Nav_Users;
                // Clearing the navigation list means the entity update writes only the agency row;
                // the users are batch-saved separately.
                entity.Nav_Users = null;
                if (users != null)
                {
                    users.ForEach(t =>
                    {
                        // Each user link row is pointed at this agency and its organisation, and
                        // its Nav_User reference is cleared before saving.
                        t.AGENCY_ID = entity.ID;
                        t.ORG_ID = entity.ORG_ID;
                        t.Nav_User = null;
                    });
                }
                // The agency row and the user rows are written together inside one UnifiedCommit
                // call.
                this.UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (users != null) this.BantchSaveEntityNoCommit(users);
                });

                return true;
            });
        }

        /// <summary>
        /// 完整更新 FullUpdate
        /// </summary>
        /// <param name="entity">部门实体</param>
        /// <returns>Json</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public new JsonActionResult<bool> FullUpdate([FromBody] T_OG_AGENCY entity)
        {
            T_OG_AGENCY parent = null;
            if (entity.PARENT_ID.HasValue)
            {
                parent = GetEntity<T_OG_AGENCY>(entity.PARENT_ID.ToString());
            }
            //更新人员
            var users = entity.Nav_Users;
            entity.Nav_Users = null;
            if (users != null)
            {
                users.ForEach(t =>
                {
                    t.AGENCY_ID = entity.ID;
                    t.ORG_ID = entity.ORG_ID;
                    t.Nav_User = null;
                });
            }

            // Inside one transaction, the agency is written first, then the parent (as a non-leaf)
            // if it was found, then the users.
            WitCommitTransaction(() =>
            {
                UpdateEntity(entity);
                if (parent != null)
                {
                    parent.IS_LEAF = false;
                    UpdateEntity(parent);
                }
                if (users != null) BantchSaveEntity(users);
            });
            // SafeExecute wraps only the constant true, so the result reports success once the
            // transaction call has returned.
            return SafeExecute(() =>
            {
                return true;
            });

        }
    }
}
