/*
 * Exposes role endpoints that hand off to base-controller helpers: batch deleting by an ids
 * string, fetching one role by a keyword filter, and replacing a role's menu-permission set, which
 * compares the posted permissions with the stored ones and deletes those left out.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 角色
    /// </summary>
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ROLE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity<T_FM_ROLE>(filter: filter);
        }

        [HttpPost]
        [Route("Permision")]
        public JsonActionResult<bool> Permision([FromBody]T_FM_ROLE role)
        {
            return SafeExecute(() =>
            {
                // The stored role is loaded with its menu permissions so they can be matched by ID
                // against the posted ones.
                var dbRole = GetEntity<T_FM_ROLE>(role.ID.ToString(), nameof(T_FM_ROLE.Nav_MenuPermissions));
                if (dbRole == null) throw new Exception("角色不存在");

                var deleteList= new List<Guid>();
                // If the posted list is null or empty, nothing is saved or deleted, so the stored
                // permissions stay. For example, stored A,B,C and posted A,C,D deletes B and saves
                // A,C,D.
                if (role.Nav_MenuPermissions != null && role.Nav_MenuPermissions.Any() == true)
                {
                    foreach (var item in dbRole.Nav_MenuPermissions)
                    {
                        if (!role.Nav_MenuPermissions.Any(t => t.ID == item.ID)) deleteList.Add(item.ID);
                    }
                    BantchSaveEntity(role.Nav_MenuPermissions);
                }
                if (deleteList.Any()) DeleteEntity<T_FM_ROLE_MENU_PERM>(t => deleteList.Contains(t.ID));
                return true;
            });
        }
    }
}
