/*
 * Serves api/FM/FMDepartmentPost with one FullUpdate endpoint. It updates a department post and
 * saves its user rows together, after checking that at least one user is posted and that none has
 * an empty USER_ID.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/FMDepartmentPost")]
    public class FMDepartmentPostController : AuthorizeApiController<T_FM_DEPARTMENT_POST>
    {
        /// <summary>
        /// 全量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_DEPARTMENT_POST entity)
        {
            return this.SafeExecute(() =>
            {

                var Users = entity.Nav_Users;
                entity.Nav_Users = null;
                if (Users == null || Users.Any() == false)
                {
                    throw new Exception("请添加人员！");
                }
                // index is a 1-based row number used in the error message. If the third posted
                // user has Guid.Empty as USER_ID, the message reports row 3 and nothing is
                // written.
                var index = 1;
                foreach (var temitem in Users)
                {
                    if (temitem.USER_ID == Guid.Empty)
                    {
                        throw new Exception("人员信息不能未空，行：" + index + "！");
                    }
                    index++;
                }

                // The users were detached from the entity above, so the parent update and the
                // batch save of users are separate calls grouped in one UnifiedCommit callback.
                this.UnifiedCommit(() =>
                {
                    this.UpdateEntityNoCommit(entity);
                    if (Users != null && Users.Any())
                        this.BantchSaveEntityNoCommit(Users);
                });
                        
                return true;
            });
        }

    }
}
