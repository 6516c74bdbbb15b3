/*
 * Serves HTTP endpoints under api/FM/RoleMenuPermissionBtn for role-menu button permission
 * records. Every action passes its filter, id, id list or entity straight to the matching
 * base-controller helper, so paging, ordering, saving and deleting all come from
 * AuthorizeApiController.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/RoleMenuPermissionBtn")]
    public class RoleMenuPermissionBtnController : AuthorizeApiController<T_FM_ROLE_MENU_PERM_BTN>
    {
        #region Get Logic
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_MENU_PERM_BTN>> Entities([FromBody] KeywordFilter filter)
        {
            // Read routes pass null as the first argument with the posted filter unchanged.
            return base.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_MENU_PERM_BTN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ROLE_MENU_PERM_BTN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ROLE_MENU_PERM_BTN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
        #endregion

        #region Update Logic
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Calls WitDelete, not the WitRealDelete call that the role-group controller makes.
            return base.WitDelete(id);
        }

        /// <summary>
        /// 若不为空则为更新
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ROLE_MENU_PERM_BTN entity)
        {
            // Update is one base call with no child-record handling, unlike the role-group Update.
            return base.WitUpdate(entity);
        }
        #endregion

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value and is passed on unparsed.
            return base.WitBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ROLE_MENU_PERM_BTN> Get([FromBody] KeywordFilter filter)
        {
            // Get reads one record with the same null-plus-filter call shape as the list routes.
            return base.WitEntity(null, filter);
        }
    }
}
